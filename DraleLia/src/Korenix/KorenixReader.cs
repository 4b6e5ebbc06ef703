using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using log4net;

using DraleLia.Clocks;

namespace DraleLia.Korenix
{
    /// <summary>
    /// Keeps TCP connections to the external timing clocks, pings them, and feeds received data to
    /// per-clock parsers.
    /// </summary>
    public class KorenixReader
    {
        private string[] connections = new string[] { };
        private List<KorenixClientInfo> clients = new List<KorenixClientInfo>();

        private const int BufferSize = 32768;
        private const string PingMessage = "ping";
        public event EventHandler<ClockPassEventArgs> Pass;
        public event EventHandler<ClockPassEventArgs> Shooting;

        private volatile bool running;
        public bool Running
        {
            get { return running; }
            private set { running = value; }
        }

        private static readonly ILog logger = LogManager.GetLogger(typeof(KorenixReader));

        public void Start() {
            running = true;

            char[] splitChar = new char[] { ';' };
            // Hosts, ports and types are matched by index. Empty entries are kept, so a clock saved
            // without a host or type keeps its place and the lists stay the same length.
            string[] hosts = Settings.Default.ExternalClockHosts.Split(splitChar, StringSplitOptions.None) ?? new string[] { };
            string[] ports = Settings.Default.ExternalClockPorts.Split(splitChar, StringSplitOptions.None) ?? new string[] { };
            string[] types = Settings.Default.ExternalClockTypes.Split(splitChar, StringSplitOptions.None) ?? new string[]{};
            List<string> list = new List<string>();
            for (int i = 0; i < hosts.Length; i++)
            {
                if (!string.IsNullOrEmpty(hosts[i]) &&
                    !string.IsNullOrEmpty(ports[i]) &&
                    !string.IsNullOrEmpty(types[i]))
                {
                    list.Add(string.Format("{0}@{1}:{2}",types[i], hosts[i], ports[i]));
                }
            }

            // The list is sorted so that the same settings in any order compare equal and do not
            // cause a reconnect.
            list.Sort();
            // The client list is locked while it is rebuilt, so the callbacks on pool threads
            // neither change it meanwhile nor reconnect a client this drops.
            lock (clients)
            {
                // Connections are rebuilt only when the configured set changes; otherwise the existing
                // clients are kept.
                if (!connections.SequenceEqual(list))
                {
                    connections = list.ToArray();
                    foreach (KorenixClientInfo clientInfo in clients.ToArray())
                    {
                        // Taken off the list before it is closed, so its callbacks do not reconnect it.
                        clients.Remove(clientInfo);
                        try
                        {
                            clientInfo.Client.GetStream().Close();
                            clientInfo.Client.Close();

                            logger.InfoFormat("Closed connection to {0}:{1}", clientInfo.HostName, clientInfo.Port);
                        }
                        catch (Exception ex)
                        {
                            logger.ErrorFormat("Caught error closing connection {0}:{1}: {2}", clientInfo.HostName, clientInfo.Port, ex.Message);
                        }
                    }

                    for (int i = 0; i < hosts.Length; i++)
                    {
                        // Connects the clocks the check above put in the list: a clock saved with
                        // no host or type is left out.
                        if (!string.IsNullOrEmpty(hosts[i]) && !string.IsNullOrEmpty(types[i]))
                        {
                            Connect(hosts[i], int.Parse(ports[i]), (ClockType)Enum.Parse(typeof(ClockType), types[i]));
                        }
                    }
                }
            }
        }

        public void Stop() {
            running = false;

            lock (clients)
            {
                foreach (KorenixClientInfo client in clients)
                {
                    if (client != null && client.Client != null)
                    {
                        client.Client.Close();
                    }
                }
                clients.Clear();
                // Forgotten with the clients, so a later Start connects again, even to the same list.
                connections = new string[] { };
            }
        }

        private void Connect(string hostName, int port, ClockType clockType) {
            KorenixClientInfo clientInfo = new KorenixClientInfo()
            {
                Buffer = new byte[BufferSize],
                Client = new TcpClient(),
                HostName = hostName,
                Port = port,
                Clock = clockType,
                ClockInstance = ClockFactory.GetClock(clockType, true)
            };

            clientInfo.ClockInstance.Pass += clock_Pass;
            clientInfo.ClockInstance.Shooting += ClockInstance_Shooting;

            lock (clients)
            {
                clients.Add(clientInfo);
            }

            logger.InfoFormat("Connecting to {0}@{1}:{2}...",clientInfo.Clock, clientInfo.HostName, clientInfo.Port);

            // The connection is made asynchronously; success or failure is handled in
            // ClientConnected.
            clientInfo.Client.BeginConnect(hostName, port, ClientConnected, clientInfo);
        }

        private void ClockInstance_Shooting(object sender, ClockPassEventArgs e)
        {
            Shooting?.Invoke(sender, e);
        }

        private void ClientConnected(IAsyncResult result)
        {
            KorenixClientInfo clientInfo = (KorenixClientInfo)result.AsyncState;

            try
            {
                // A failed connect throws here, which leads to the 5 second wait and a reconnect
                // below.
                clientInfo.Client.EndConnect(result);
                if (!running)
                {
                    if (clientInfo.Client.Connected)
                    {
                        clientInfo.Client.Close();
                    }
                    return;
                }
                NetworkStream stream = clientInfo.Client.GetStream();
                if (stream.CanRead)
                {
                    stream.BeginRead(clientInfo.Buffer, 0, BufferSize, ReadCallback, clientInfo);
                }

                var bytes = System.Text.Encoding.ASCII.GetBytes(PingMessage);
                if (clientInfo.Clock == ClockType.Emit)
                {
                    string message = $"/QM\r\n";
                    bytes = System.Text.Encoding.ASCII.GetBytes(message);
                }
                stream.BeginWrite(bytes, 0, bytes.Length, WriteCallback, clientInfo);

                logger.InfoFormat("Connected to {0}@{1}:{2}", clientInfo.Clock, clientInfo.HostName, clientInfo.Port);
            }
            catch (Exception ex)
            {
                logger.InfoFormat("Disconnected from {0}@{1}:{2} (ClientConnected) - {3}", clientInfo.Clock, clientInfo.HostName, clientInfo.Port, ex.Message);
                clientInfo.ClockInstance.Pass -= clock_Pass;
                clientInfo.ClockInstance.Shooting -= ClockInstance_Shooting;
                clientInfo.Client.Close();

                // Sleeps on the callback thread before retrying with a new client info. A
                // connection that Start (a new clock list) or Stop dropped, before or during the
                // wait, is no longer in the list and is not retried.
                Thread.Sleep(5000);
                lock (clients)
                {
                    if (clients.Remove(clientInfo))
                    {
                        Connect(clientInfo.HostName, clientInfo.Port, clientInfo.Clock);
                    }
                }
            }
        }

        private void ReadCallback(IAsyncResult result){
        
            KorenixClientInfo clientInfo = (KorenixClientInfo)result.AsyncState;

            try
            {
                NetworkStream stream = clientInfo.Client.GetStream();
                int bytesRead = stream.EndRead(result);
                string line = clientInfo.Message + System.Text.Encoding.UTF8.GetString(clientInfo.Buffer, 0, bytesRead);
                // The parser returns the unparsed remainder, which is prefixed to the next chunk
                // so that lines split across reads stay together. A parser that handles one
                // record per call is fed its remainder until it takes no more.
                string rest = clientInfo.ClockInstance.ParseCommand(line);
                while (!string.IsNullOrEmpty(rest) && rest != line)
                {
                    line = rest;
                    rest = clientInfo.ClockInstance.ParseCommand(line);
                }
                clientInfo.Message = rest;

                if (!running)
                {
                    if (clientInfo.Client.Connected)
                    {
                        clientInfo.Client.Close();
                    }
                    return;
                }
                // Data was read, so a new read keeps the connection going. A zero-byte read means
                // the peer closed, and the code falls through to reconnect.
                if (bytesRead > 0)
                {
                    stream.BeginRead(clientInfo.Buffer, 0, BufferSize, ReadCallback, clientInfo);
                    return;
                }
            }
            catch (Exception ex)
            {
                logger.InfoFormat("Disconnected from {0}:{1} (ReadCallback) - {2}", clientInfo.HostName, clientInfo.Port, ex.Message);
                clientInfo.ClockInstance.Pass -= clock_Pass;
                clientInfo.ClockInstance.Shooting -= ClockInstance_Shooting;
            }
            // The old client is closed. Only a connection still in the list is replaced; one that
            // Start or Stop dropped ends.
            clientInfo.Client.Close();
            lock (clients)
            {
                if (clients.Remove(clientInfo))
                {
                    Connect(clientInfo.HostName, clientInfo.Port, clientInfo.Clock);
                }
            }
        
        }

        private void WriteCallback(IAsyncResult result){
        
            KorenixClientInfo clientInfo = (KorenixClientInfo)result.AsyncState;

            try
            {
                NetworkStream stream = clientInfo.Client.GetStream();
                stream.EndWrite(result);
                var bytes = System.Text.Encoding.UTF8.GetBytes(PingMessage);
                // A ping goes out every 10 seconds; the wait happens on the callback thread.
                Thread.Sleep(10000);
            
                if (!running) {
                    if (clientInfo.Client.Connected) {
                        clientInfo.Client.Close();
                    }
                    return;
                }
            
                stream.BeginWrite(bytes, 0, bytes.Length, WriteCallback, clientInfo);
            }
            catch (Exception ex)
            {
                logger.InfoFormat("Disconnected from {0}:{1} (WriteCallback) - {2}", clientInfo.HostName, clientInfo.Port, ex.Message);
                clientInfo.ClockInstance.Pass -= clock_Pass;
                clientInfo.ClockInstance.Shooting -= ClockInstance_Shooting;
            }
        }

        private void clock_Pass(object sender, ClockPassEventArgs e) {
            this.OnClockPass(e);
        }

        private void OnClockPass(ClockPassEventArgs args){
            if (Pass != null) {
                Pass.Invoke(this, args);
            }
        }

        private ClockType ParseClockType(string clockType) {
            if (string.IsNullOrEmpty(clockType)) {
                return ClockType.Emit;
            }
            try {
                return (ClockType)Enum.Parse(typeof(ClockType), clockType);
            }
            catch (Exception ex) {
                logger.Error("Caught exception parsing ClockType.",ex);
            }
            return ClockType.Emit;
        }
    }
}
