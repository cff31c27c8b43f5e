// Stand-in for Unity's player (the host's part): the console program. It parses the arguments and feeds the
// lines of standard input to a Session (`Player.exe [--data DIR] [--start TYPE] [--step SECONDS] < commands`).
using System;
using System.Globalization;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "player-data";
            string start = Session.DefaultStartType;
            float step = Session.DefaultStep;
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--data" && value != null) data = value;
                else if (args[i] == "--start" && value != null) start = value;
                else if (args[i] == "--step" && value != null) step = float.Parse(value, CultureInfo.InvariantCulture);
                else
                {
                    Console.Error.WriteLine("Usage: Player.exe [--data DIR] [--start TYPE] [--step SECONDS] < commands");
                    return 2;
                }
            }
            Session session = new Session(data, Console.Out) { StepSeconds = step };
            try
            {
                session.Start(start);
            }
            catch (TypeLoadException e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            string line;
            while (!session.Stopped && (line = Console.In.ReadLine()) != null)
                session.Execute(line);
            session.Close();
            return 0;
        }
    }
}
