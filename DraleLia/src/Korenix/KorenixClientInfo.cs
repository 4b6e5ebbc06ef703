/*
 * Holds the state of one external clock connection: clock type and parser, host and port, TCP
 * client, receive buffer, and unparsed text carried between reads.
 */
using System;
using System.Net.Sockets;
using DraleLia.Clocks;

namespace DraleLia.Korenix
{
    public class KorenixClientInfo
    {
        public ClockType Clock { get; set; }
        public IClock ClockInstance { get; set; }

        public string HostName { get; set; }

        public int Port { get; set; }

        public TcpClient Client { get; set; }

        public byte[] Buffer { get; set; }

        public string Message { get; set; }
    }
}
