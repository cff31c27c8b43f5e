// Stand-in for the web back end: the console host of BackEndServer (`Server.exe --port 8090 --data DIR`).
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8090;
            string data = "server-data";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
            }
            BackEndServer server = new BackEndServer(port, data);
            server.Start();
            Console.WriteLine("Server ready on {0}/ with data folder {1}", server.BaseUrl, server.DataFolder);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
        }
    }
}
