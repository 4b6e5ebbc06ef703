using System;
using System.Windows.Forms;
using DraleLia.Timesync;
using log4net;
using log4net.Config;

namespace DraleLia
{
    public static class Program
    {
        /// <summary>
        /// The local TCP server; Updater copies every record it sends to its clients, and the time
        /// sync writes its TimeOffset lines to them.
        /// </summary>
        public static TcpServer TcpServer;

        private static readonly ILog logger = LogManager.GetLogger(typeof(Program));

        [STAThread]
        public static void Main()
        {
            XmlConfigurator.Configure();
            TcpServer = new TcpServer(Settings.Default.TcpServerPort);
            try
            {
                TcpServer.Start();
            }
            catch (Exception ex)
            {
                logger.Error($"Local TCP server could not listen on port {Settings.Default.TcpServerPort}.", ex);
            }

            Hub.StartMinitrack();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainFrm());
            TcpServer.Stop();
        }
    }
}
