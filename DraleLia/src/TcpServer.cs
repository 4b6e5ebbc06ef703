/*
 * Listens on the loopback address only, accepts clients one at a time through asynchronous
 * accepts, and broadcasts text to them as UTF-8. Start must be called before any client can
 * connect. Each accepted client joins the list that Send writes to, and Stop closes the listener
 * and every client. Each method that touches the list locks it, because accepts complete on
 * thread-pool threads while Send and Stop run on their callers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using log4net;

namespace DraleLia
{
    /// <summary>
    /// Accepts TCP clients on the local machine; Send writes the text to every connected client
    /// and drops the clients that are gone.
    /// </summary>
    public class TcpServer
    {
        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private static readonly ILog logger = LogManager.GetLogger(typeof(TcpServer));

        public TcpServer(int port)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            this.listener.Start();
            this.listener.BeginAcceptTcpClient(this.ClientAccepted, null);
            logger.InfoFormat("Local TCP server listening on {0}", this.listener.LocalEndpoint);
        }

        public void Stop()
        {
            this.listener.Stop();
            lock (this.clients)
            {
                this.clients.ForEach(client => client.Close());
                this.clients.Clear();
            }
        }

        private void ClientAccepted(IAsyncResult result)
        {
            try
            {
                TcpClient client = this.listener.EndAcceptTcpClient(result);
                lock (this.clients)
                {
                    this.clients.Add(client);
                }
                logger.InfoFormat("Local TCP client connected from {0}", client.Client.RemoteEndPoint);
                // A new accept is started only after a client has been stored, so exactly one
                // accept is pending at a time. If EndAcceptTcpClient throws, the catch ends the
                // chain and no further clients are accepted.
                this.listener.BeginAcceptTcpClient(this.ClientAccepted, null);
            }
            catch (Exception ex)
            {
                // The listener was stopped.
                logger.Debug("Local TCP server stopped accepting clients.", ex);
            }
        }

        public void Send(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            lock (this.clients)
            {
                // Iterating a copy lets a failed client be removed from the list inside the loop
                // without breaking the enumeration.
                foreach (TcpClient client in this.clients.ToArray())
                {
                    try
                    {
                        client.GetStream().Write(bytes, 0, bytes.Length);
                    }
                    catch (Exception)
                    {
                        logger.Info("Local TCP client disconnected.");
                        this.clients.Remove(client);
                        client.Close();
                    }
                }
            }
        }
    }
}
