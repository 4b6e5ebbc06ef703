/*
 * Runs a Controller against MiniTrack datagrams that a Python sender puts on a UDP port, and
 * checks the rows they become and how the UdpEnabled setting starts and stops the listener. The
 * controller list is first loaded into ChronoTrackControllerRegistry from a local web service
 * script, so that rows can carry each serial's station alias. The listener then writes rows
 * through the transaction DAO, and the test reads them under the DAO's SyncRoot.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace DraleLia.Tests
{
    public class MiniTrackTests
    {
        /// <summary>
        /// With the controller list from the web service, datagrams become rows with the
        /// controller's serial as station alias, the event prefix and the antenna; RF tags get the
        /// controller's offset. Turning UDP off in the settings stops the listener, and turning it
        /// on again listens anew: what came while it was off is not read.
        /// </summary>
        [Fact]
        public void DatagramsBecomeRowsWhileUdpIsEnabled()
        {
            Test.DefaultSettings();
            int listPort = Test.FreePort(), udpPort = Test.FreePort();
            var controller = new Controller(Test.TempFolder());
            // The script serves controllers.json only while this block runs; the registry is
            // initialized inside it and keeps the list after the script stops.
            using (new StandIn("http_services.py", $"controllers --port {listPort} --file {Path.Combine(Test.Stubs, "data", "controllers.json")}"))
            {
                Settings.Default["ControllerListUrl"] = $"http://127.0.0.1:{listPort}/GetChronoTrackControllers";
                ChronoTrackControllerRegistry.Instance.Initialize();
            }
            Settings.Default.UdpPortNumber = udpPort;
            controller.TransactionFileDAO.Initialize();
            controller.Init();
            Func<List<string>> rows = () =>
            {
                // Rows are added on the listener's thread, so the list is copied while holding the
                // DAO's SyncRoot.
                lock (controller.TransactionFileDAO.SyncRoot)
                {
                    return controller.TransactionFileDAO.DataRows.Select(row => $"{row.Field<string>("DeviceID")} {row.Field<int>("BibTag")} {row.Field<string>("TextContent")}").ToList();
                }
            };
            try
            {
                Settings.Default.UdpEnabled = true;
                using (new StandIn("minitrack_sender.py", $"--port {udpPort} --pause 0.05 --file {Path.Combine(Test.Stubs, "data", "minitrack.txt")}"))
                {
                    // The sender pauses 0.05 s between datagrams, and the wait ends once all four
                    // rows are in.
                    Assert.True(Test.WaitUntil(() => rows().Count == 4));
                }
                // Rows come in the order sent, each carrying the station alias that
                // controllers.json gives its serial: 10042 for 1A2B3C4D and 10043 for 5E6F7A8B.
                Assert.Equal(new[]
                {
                    "1A2B3C4D 1234 ANTENNAID:1#STATIONALIAS:10042#PREFIX:",
                    "1A2B3C4D 1235 ANTENNAID:2#STATIONALIAS:10042#PREFIX:",
                    "5E6F7A8B 1 ANTENNAID:4#STATIONALIAS:10043#PREFIX:K",
                    "1A2B3C4D 100077 ANTENNAID:9#STATIONALIAS:10042#PREFIX:R"
                }, rows());

                Settings.Default.UdpEnabled = false;
                using (var udp = new UdpClient())
                {
                    // Each datagram names serial 1A2B3C4D and the current Unix time in seconds;
                    // the second field becomes the bib, as 56 does below.
                    byte[] datagram = Encoding.UTF8.GetBytes($"P,55,0,8,1A2B3C4D,0,{DateTimeOffset.UtcNow.ToUnixTimeSeconds()},0,0,0");
                    udp.Send(datagram, datagram.Length, "127.0.0.1", udpPort);
                    udp.Send(datagram, datagram.Length, "127.0.0.1", udpPort);
                }
                // A fixed pause is used because a datagram that is not read gives nothing to wait
                // for.
                System.Threading.Thread.Sleep(1000);
                Assert.Equal(4, rows().Count);

                Settings.Default.UdpEnabled = true;
                using (var udp = new UdpClient())
                {
                    byte[] datagram = Encoding.UTF8.GetBytes($"P,56,0,8,1A2B3C4D,0,{DateTimeOffset.UtcNow.ToUnixTimeSeconds()},0,0,0");
                    udp.Send(datagram, datagram.Length, "127.0.0.1", udpPort);
                }
                Assert.True(Test.WaitUntil(() => rows().Count == 5));
                // The extra half second lets any datagram kept from the disabled period show up,
                // so the count check below would see it.
                System.Threading.Thread.Sleep(500);
                Assert.Equal("1A2B3C4D 56 ANTENNAID:1#STATIONALIAS:10042#PREFIX:", rows().Last());
                Assert.Equal(5, rows().Count);
            }
            finally
            {
                // These stop the controller, its updater and the DAO even when an assertion fails.
                controller.Stop();
                controller.Updater.Stop();
                controller.TransactionFileDAO.Stop();
            }
        }
    }
}
