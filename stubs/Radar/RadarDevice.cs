// Stand-in for a launch radar (FlightScope or TrackMan device): accepts the monitor's TCP connections on 127.0.0.1 and sends the XML it is given.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Radar
{
    /// <summary>
    /// The link as RadarDataManager reads it, the same for both radars: the monitor connects, then
    /// sends a one-byte heartbeat every 2 s (read and dropped here); each message from the radar is
    /// one XML document in UTF-8 followed by a 0 byte. A FlightScope sends documents rooted at
    /// &lt;FlightScopeResult&gt; (or its other FlightScope* messages), a TrackMan &lt;StrokeData&gt;.
    /// </summary>
    public class RadarDevice
    {
        readonly List<TcpClient> clients = new List<TcpClient>();
        TcpListener listener;
        int heartbeatBytes;

        public int Port { get; private set; }

        /// <summary>
        /// Heartbeat bytes received from monitors since the start.
        /// </summary>
        public int HeartbeatBytes
        {
            get { return Volatile.Read(ref heartbeatBytes); }
        }

        public int ClientCount
        {
            get { lock (clients) { return clients.Count; } }
        }

        /// <summary>
        /// Port 0 takes a free port; Port holds it after Start.
        /// </summary>
        public RadarDevice(int port)
        {
            Port = port;
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            DropClients();
        }

        /// <summary>
        /// Sends one XML document to every connected monitor; returns how many got it.
        /// </summary>
        public int SendShot(string xml)
        {
            byte[] text = Encoding.UTF8.GetBytes(xml);
            byte[] message = new byte[text.Length + 1];
            Array.Copy(text, message, text.Length);
            int sent = 0;
            foreach (TcpClient client in Clients())
            {
                try
                {
                    client.GetStream().Write(message, 0, message.Length);
                    sent++;
                }
                catch (Exception e)
                {
                    Console.WriteLine("radar: send failed: " + e.Message);
                }
            }
            return sent;
        }

        /// <summary>
        /// Closes every connection (the link drops); the radar keeps listening for a reconnect.
        /// </summary>
        public void DropClients()
        {
            foreach (TcpClient client in Clients())
            {
                client.Close();
            }
        }

        List<TcpClient> Clients()
        {
            lock (clients)
            {
                return new List<TcpClient>(clients);
            }
        }

        void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (clients)
                {
                    clients.Add(client);
                }
                Console.WriteLine("radar: monitor connected from " + client.Client.RemoteEndPoint);
                new Thread(() => ReadHeartbeats(client)) { IsBackground = true }.Start();
            }
        }

        void ReadHeartbeats(TcpClient client)
        {
            byte[] buffer = new byte[256];
            int count = 0;
            try
            {
                int read;
                while ((read = client.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                {
                    count += read;
                    Interlocked.Add(ref heartbeatBytes, read);
                }
            }
            catch (Exception)
            {
            }
            lock (clients)
            {
                clients.Remove(client);
            }
            client.Close();
            Console.WriteLine("radar: monitor disconnected after {0} heartbeat byte(s)", count);
        }
    }
}
