using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace DraleLia.Tests
{
    public class UploadTests : IDisposable
    {
        private readonly int port = Test.FreePort();
        private readonly TransactionFileDAO dao = new TransactionFileDAO(Test.TempFolder());

        public UploadTests()
        {
            Test.DefaultSettings();
            // Program.TcpServer is static, so each test sets its own rather than keeping one left
            // by another test.
            Program.TcpServer = new TcpServer(Test.FreePort());
            Settings.Default.PrimarySmsHostname = "127.0.0.1";
            Settings.Default.PrimarySmsPort = port;
            Settings.Default.PrimaryUsername = "timer";
            Settings.Default.PrimaryPassword = "secret";
            dao.Initialize();
        }

        public void Dispose()
        {
            // Settings.Default is shared, so sending is switched off before the next test builds
            // an Updater.
            Settings.Default.PrimarySmsEnabled = false;
            dao.Stop();
        }

        private int PrimaryState(string uuid)
        {
            // The Updater changes transfer states concurrently, so rows are read under SyncRoot.
            lock (dao.SyncRoot)
            {
                return dao.DataRows.Single(row => row.Field<string>("UUID") == uuid).Field<int>("PrimaryTransferState");
            }
        }

        [Fact]
        public void RecordsAreSentAckedMarkedUploadedAndCopiedToLocalClients()
        {
            int localPort = Test.FreePort();
            Program.TcpServer = new TcpServer(localPort);
            Program.TcpServer.Start();
            var local = new TcpClient("127.0.0.1", localPort);
            using (var server = new StandIn("stream_manager.py", $"--port {port} --user timer --password secret"))
            {
                string clockPass = Guid.NewGuid().ToString(), miniTrack = Guid.NewGuid().ToString();
                dao.CreateTransaction(clockPass, "12", DateTime.Now, "", "C1");
                dao.CreateTransaction("1A2B3C4D", miniTrack, 1234, DateTime.Now,
                    new Dictionary<string, object> { { "ANTENNAID", 2 }, { "STATIONALIAS", "10042" }, { "PREFIX", "" } });
                // Both records exist before the Updater is built. Building it is enough to start
                // connecting, and no Start call follows.
                Settings.Default.PrimarySmsEnabled = true;
                var updater = new Updater(Test.TempFolder(), dao);

                Assert.True(Test.WaitUntil(() => PrimaryState(clockPass) == (int)SyncStatus.UploadedOk && PrimaryState(miniTrack) == (int)SyncStatus.UploadedOk));
                Assert.True(updater.PrimaryConnected);
                Assert.True(server.Printed($"RAW_TRANS~{DeviceIDHelper.Instance.GetDeviceId()}-C1;{clockPass};"));
                // The second record goes out as a CT01_33 line keyed by its bib 1234 and ending
                // with its tag id.
                Assert.True(server.Printed("~1234~"));
                Assert.Contains("CT01_33~1~MINI", server.Lines.Single(line => line.Contains("~1234~")));
                Assert.EndsWith("~1A2B3C4D~4", server.Lines.Single(line => line.Contains("~1234~")));

                var reader = new StreamReader(local.GetStream());
                // Local clients get both records in the order they were sent.
                Assert.StartsWith("RAW_TRANS~", reader.ReadLine());
                Assert.StartsWith("CT01_33~", reader.ReadLine());
                Settings.Default.PrimarySmsEnabled = false;
                updater.Stop();
            }
            Program.TcpServer.Stop();
        }

        /// <summary>
        /// A wrong ack marks the record for retry, and the next try is on a new connection with a
        /// new login.
        /// </summary>
        [Fact]
        public void AnAckForAnotherRecordMarksTheRecordForRetry()
        {
            using (var server = new StandIn("stream_manager.py", $"--port {port} --user timer --password secret --wrong-ack"))
            {
                string uuid = Guid.NewGuid().ToString();
                dao.CreateTransaction(uuid, "12", DateTime.Now, "", "C1");
                Settings.Default.PrimarySmsEnabled = true;
                var updater = new Updater(Test.TempFolder(), dao);
                Assert.True(Test.WaitUntil(() => PrimaryState(uuid) == (int)SyncStatus.Retry));
                // Two logins show that the retry used a new connection.
                Assert.True(server.Printed("~CTP01", 2));
                Settings.Default.PrimarySmsEnabled = false;
                updater.Stop();
            }
        }

        /// <summary>
        /// A server that does not answer the login in time is connected to again, with a new login.
        /// </summary>
        [Fact]
        public void ALoginThatTimesOutIsTriedAgainOnANewConnection()
        {
            // This listener accepts connections but never answers, so the login times out.
            var silent = new TcpListener(IPAddress.Loopback, port);
            silent.Start();
            Settings.Default.PrimarySmsEnabled = true;
            var updater = new Updater(Test.TempFolder(), dao);
            try
            {
                Assert.True(Test.WaitUntil(() => silent.Pending()));
                using (TcpClient first = silent.AcceptTcpClient())
                {
                    // The wait covers the login timeout plus the reconnect.
                    Assert.True(Test.WaitUntil(() => silent.Pending(), 20000), "no new connection after the login timed out");
                    using (TcpClient second = silent.AcceptTcpClient())
                    {
                        // The second connection starts with a fresh login line.
                        Assert.StartsWith("DraleLia~", new StreamReader(second.GetStream()).ReadLine());
                    }
                }
            }
            finally
            {
                Settings.Default.PrimarySmsEnabled = false;
                updater.Stop();
                silent.Stop();
            }
        }

        [Fact]
        public void ARefusedLoginLeavesTheServerDisconnectedAndEndsItsThread()
        {
            Settings.Default.PrimaryPassword = "wrong";
            using (var server = new StandIn("stream_manager.py", $"--port {port} --user timer --password secret"))
            {
                Settings.Default.PrimarySmsEnabled = true;
                var updater = new Updater(Test.TempFolder(), dao);
                Assert.True(server.Printed("authorization refused"));
                // Stop runs in a task with a limit, so a thread that never ends fails the test
                // instead of blocking it.
                Assert.True(Task.Run(() => updater.Stop()).Wait(15000), "the updater thread did not end");
                Assert.False(updater.PrimaryConnected);
            }
        }

        [Fact]
        public void DisablingAServerThatCannotBeReachedEndsItsThread()
        {
            Settings.Default.PrimarySmsEnabled = true;
            var updater = new Updater(Test.TempFolder(), dao);
            // Nothing listens on the primary port, so this gives the Updater time to start failing
            // to connect.
            System.Threading.Thread.Sleep(500);
            Settings.Default.PrimarySmsEnabled = false;
            Assert.True(Task.Run(() => updater.Stop()).Wait(20000), "the updater thread did not end");
            Assert.False(updater.PrimaryConnected);
        }
    }
}
