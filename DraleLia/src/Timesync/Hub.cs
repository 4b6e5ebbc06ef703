using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using log4net;

namespace DraleLia.Timesync
{
    public static class Hub
    {
        /// <summary>
        /// Listener for local UDP messages on port 9876.
        /// </summary>
        public static Udp Minitrack;
        public static void StartMinitrack() {
            try
            {
                IPAddress ipAddress = null;
                if(IPAddress.TryParse("127.0.0.1", out ipAddress))
                {
                    // The Udp constructor starts its receive loop on a thread of its own and
                    // returns, so Minitrack is assigned and the caller goes on.
                    Minitrack = new Udp(ipAddress, 9876);
                }
            }
            catch(Exception ex)
            {
                log.Error(ex);
            }
        }

        public static void Start() {
          
        }

        public static void SendTimeOffset(DateTime deviceTime) {
           
            var recorderTime = DateTime.Now;
            // Positive when the recorder clock is ahead of the device. For example, recorder
            // 12:00:01.500 and device 12:00:00.000 give 1500.
            var timeOffsetMs = (long) (recorderTime - deviceTime).TotalMilliseconds;

            Program.TcpServer.Send(
                $"TimeOffset|{timeOffsetMs}|{deviceTime}|{recorderTime}" + '\r' + '\n'
            );
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(Hub));
    }

    public class Udp
    {
        private readonly int port;
        private readonly IPAddress ipAddress;
        private UdpClient udpClient;
        public Udp(IPAddress ipAddress, int port) {
            this.port = port;
            this.ipAddress = ipAddress;
            // Start loops forever, so it runs on a background thread and the constructor returns.
            new Thread(Start) { IsBackground = true, Name = "TimeSync" }.Start();
        }

        internal void Start() {
            var endpoint = new IPEndPoint(ipAddress, port);
            try {
                // Binds on the given address only, so a loopback listener takes no traffic from
                // other machines.
                udpClient = new UdpClient(endpoint);
            }
            catch(Exception ex) {
                // With no socket there is nothing to receive on.
                log.Error(ex);
                return;
            }

            // Receive blocks, so this loop takes over its thread indefinitely.
            while (true) {
                var data = udpClient.Receive(ref endpoint);
                var message = Encoding.UTF8.GetString(data);

                HandleMessage(message);
            }
        }

        /// <summary>
        /// The message is a device time; what does not parse as one is logged and dropped.
        /// </summary>
        private void HandleMessage(string msg) {
            DateTime deviceTime;
            if (DateTime.TryParse(msg.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out deviceTime)) {
                Hub.SendTimeOffset(deviceTime);
            }
            else {
                log.WarnFormat("Time sync message dropped, not a time: {0}", msg);
            }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(Hub));
    }
}
