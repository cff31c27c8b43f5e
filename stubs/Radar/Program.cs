// Stand-in for a launch radar: the console host of RadarDevice (`Radar.exe --port 1248`, then `shot FILE.xml`, `drop`, `quit` on stdin).
using System;
using System.IO;

namespace Radar
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length >= 2 && args[0] == "--port" ? int.Parse(args[1]) : 1248;
            RadarDevice radar = new RadarDevice(port);
            radar.Start();
            Console.WriteLine("Radar ready on 127.0.0.1:{0}", radar.Port);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 2);
                if (words[0] == "shot" && words.Length == 2)
                {
                    try
                    {
                        Console.WriteLine("radar: shot sent to {0} monitor(s)", radar.SendShot(File.ReadAllText(words[1].Trim())));
                    }
                    catch (IOException e)
                    {
                        Console.WriteLine("radar: " + e.Message);
                    }
                }
                else if (words[0] == "drop")
                {
                    radar.DropClients();
                }
                else if (words[0].Length > 0)
                {
                    Console.WriteLine("radar: commands are: shot FILE.xml | drop | quit");
                }
            }
            radar.Stop();
        }
    }
}
