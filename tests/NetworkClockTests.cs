/*
 * Runs a real Controller against Python clock servers that send records over TCP and checks what
 * becomes of their passes. NetworkClockTests builds a Controller on a fresh folder for each test.
 * Each test starts clocks either by saving a Korenix list in the settings or by IP through
 * StartExternalClockReader, polls the DAO's rows through Rows, and stops the controller, its
 * updater and the DAO in a finally block. A parallel test checks that AddPass keeps one reading
 * status per antenna when called from many threads. KorenixReaderTests drives a KorenixReader on
 * its own against a TcpListener to check how it stops, retries and reconnects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using DraleLia.Clocks;
using DraleLia.Korenix;
using Xunit;

namespace DraleLia.Tests
{
    public class NetworkClockTests
    {
        /// <summary>
        /// xUnit creates the class anew for each test, so each test gets its own Controller in its
        /// own temporary folder.
        /// </summary>
        private readonly Controller controller = new Controller(Test.TempFolder());

        public NetworkClockTests()
        {
            Test.DefaultSettings();
            controller.TransactionFileDAO.Initialize();
            controller.Init();
        }

        private List<DataRow> Rows()
        {
            // Readers add rows on their own threads, so the rows are copied while holding SyncRoot
            // and callers work on the copy.
            lock (controller.TransactionFileDAO.SyncRoot)
            {
                return new List<DataRow>(controller.TransactionFileDAO.DataRows);
            }
        }

        private static string Received(StandIn clock)
        {
            // Each server line of the form "... sent b'...'" gives the text between the quotes,
            // and the pieces are joined in order; other lines add an empty string, since Groups[1]
            // of a failed match is empty.
            return string.Concat(clock.Lines.Select(line => Regex.Match(line, "sent b'(.*)'$").Groups[1].Value));
        }

        /// <summary>
        /// A clock added to the Korenix list in the settings is connected once the settings are
        /// saved, and its passes become rows of that station.
        /// </summary>
        [Fact]
        public void SavedKorenixClockListIsConnectedAndItsPassesStored()
        {
            int comet = Test.FreePort(), sportel = Test.FreePort(), timy = Test.FreePort();
            // The Timy's two lines arrive in one read; its parser takes one line per call.
            using (new StandIn("clock_server.py", $"--port {timy} --pause 0 --file {Test.DataFile(" 0012 C1  10:15:03.4567 00", " 0013 C0  10:15:04.1200 00")}"))
            using (var cometClock = new StandIn("clock_server.py", $"--port {comet} --file {Test.DataFile("0021 1  10:20:01.123", "0021 4  10:21:11.456")}"))
            using (new StandIn("clock_server.py", $"--port {sportel} --eol \\\\r\\\\n --file {Test.DataFile("\\x01?;31;2;1;47107.25;")}"))
            {
                try
                {
                    // The three lists are matched by position: CometMemo on the first port,
                    // Sportel on the second and TimyStopWatch on the third.
                    Settings.Default.ExternalClockHosts = "127.0.0.1;127.0.0.1;127.0.0.1";
                    Settings.Default.ExternalClockPorts = $"{comet};{sportel};{timy}";
                    Settings.Default.ExternalClockTypes = "CometMemo;Sportel;TimyStopWatch";
                    Settings.Default.Save();
                    // Five rows are expected, two from the Timy, two from the Comet and one from
                    // Sportel; the failure message lists the rows stored so far.
                    Assert.True(Test.WaitUntil(() => Rows().Count == 5), string.Join(",", Rows().Select(row => row.Field<string>("DeviceID") + " " + row.Field<int>("BibTag"))));
                    string device = DeviceIDHelper.Instance.GetDeviceId();
                    // Rows arrive from three clocks in any order, so both sides are sorted text;
                    // each DeviceID is the device id and the pass alias joined by a dash, and the
                    // Sportel record with 2 in its third field gives C2.
                    Assert.Equal(new[] { $"{device}-C0 13", $"{device}-C0 21", $"{device}-C1 12", $"{device}-C1 21", $"{device}-C2 31" },
                        Rows().Select(row => row.Field<string>("DeviceID") + " " + row.Field<int>("BibTag")).OrderBy(text => text));

                    // A clock taken off the list is not connected to again.
                    Func<int> connections = () => cometClock.Lines.Count(line => line.EndsWith(" connected"));
                    // Connections are counted from the Comet server's lines ending in "
                    // connected", taken before the list is cleared.
                    int connected = connections();
                    Settings.Default.ExternalClockHosts = Settings.Default.ExternalClockPorts = Settings.Default.ExternalClockTypes = "";
                    Settings.Default.Save();
                    // A fixed pause is used because a connection that never comes raises nothing
                    // to wait for.
                    System.Threading.Thread.Sleep(1500);
                    Assert.Equal(connected, connections());
                }
                finally
                {
                    // Defaults are saved again so that the clock list does not stay in the saved
                    // settings.
                    Test.DefaultSettings();
                    Settings.Default.Save();
                    controller.Stop();
                    controller.Updater.Stop();
                    controller.TransactionFileDAO.Stop();
                }
            }
        }

        /// <summary>
        /// Each reader stores its passes on its own thread; passes arriving on many threads at
        /// once leave one last-read time per antenna and none is lost.
        /// </summary>
        [Fact]
        public void PassesOnManyThreadsAtOnceKeepOneStatusPerAntenna()
        {
            const int antennas = 50000;
            try
            {
                // 50000 passes, one for each antenna id from 0 to 49999, are added at once from
                // pool threads.
                Parallel.For(0, antennas, antenna => controller.AddPass(DateTime.Now, "", "0", 0, antennaId: antenna));
                // Sorted, the keys must equal 0 to 49999 exactly, so each antenna appears once and
                // none is missing.
                Assert.Equal(Enumerable.Range(0, antennas), controller.AntennaReadingStatus().Keys.OrderBy(antenna => antenna));
            }
            finally
            {
                controller.Stop();
                controller.Updater.Stop();
                controller.TransactionFileDAO.Stop();
            }
        }

        /// <summary>
        /// Clocks started by IP from the main window: Emit passes and shootings are stored, the
        /// spool command reaches the Emit clock and a time set reaches the Sportel clock.
        /// </summary>
        [Fact]
        public void ClocksByIpStoreEmitPassesAndTakeSpoolAndSportelTimeSet()
        {
            int emitPort = Test.FreePort(), sportelPort = Test.FreePort();
            using (var emit = new StandIn("clock_server.py", $"--port {emitPort} --eol \\\\r\\\\n --file {Test.DataFile("\\x02\\tN123\\tC101\\tE19:15:28.52\\tY200114093633\\x03", "\\x02K5-1.2-19:15:30.10\\tY200114093633\\x03")}"))
            using (var sportel = new StandIn("clock_server.py", $"--port {sportelPort} --file {Test.DataFile("\\x01?;0;0;9;47000;")}"))
            {
                try
                {
                    // No serial clocks are given, only the two TCP clocks.
                    controller.StartExternalClockReader(new List<ClockSettings>(), new List<ClockSettingsTCP>
                    {
                        new ClockSettingsTCP { ClockType = "Emit", Ip = "127.0.0.1", Port = emitPort },
                        new ClockSettingsTCP { ClockType = "Sportel", Ip = "127.0.0.1", Port = sportelPort }
                    });
                    Assert.True(Test.WaitUntil(() => Rows().Count == 2));
                    // The Emit pass is stored as a TIM row with bib 123 and the shooting as a SHO
                    // row with bib 1, in that order.
                    Assert.Equal(new[] { "TIM 123", "SHO 1" }, Rows().Select(row => row.Field<string>("TransType") + " " + row.Field<int>("BibTag")));

                    // The test waits until the Sportel server has printed more than one line and
                    // the controller lists three external clocks, and only then sends the commands
                    // below.
                    Assert.True(Test.WaitUntil(() => sportel.Lines.Count > 1 && controller.ExternalClocks.Count == 3));
                    // Only the Emit clock is spooled, so one device is reported, and its server
                    // then receives text containing /QM.
                    Assert.Equal("Spooling 1 devices", controller.SpoolEmitClocks());
                    Assert.True(Test.WaitUntil(() => Received(emit).Contains("/QM")));
                    // The time set, 10:00 today, reaches the Sportel server as 36000, which is 10
                    // × 3600 seconds after midnight.
                    Assert.Equal("time set in 1 devices", controller.SetSportelTime(DateTime.Today.AddHours(10)));
                    Assert.True(sportel.Printed("?;0;0;9;36000;"));
                }
                finally
                {
                    controller.Stop();
                    controller.Updater.Stop();
                    controller.TransactionFileDAO.Stop();
                }
            }
        }
    }

    public class KorenixReaderTests
    {
        /// <summary>
        /// A reader stopped while it waits to retry an unreachable clock stays stopped, connects
        /// again when started with the same list, and connects anew, without a busy loop, to a
        /// clock that closes its connection.
        /// </summary>
        [Fact]
        public void StoppedReaderStaysStoppedAndAClosedClockIsConnectedAgain()
        {
            Test.DefaultSettings();
            int port = Test.FreePort();
            // The reader takes its clock list from the settings: one Timy on a free port where no
            // listener has started yet.
            Settings.Default.ExternalClockHosts = "127.0.0.1";
            Settings.Default.ExternalClockPorts = port.ToString();
            Settings.Default.ExternalClockTypes = "TimyStopWatch";
            var reader = new KorenixReader();
            var clock = new TcpListener(IPAddress.Loopback, port);
            Func<TcpClient> accept = () =>
            {
                Task<TcpClient> connection = clock.AcceptTcpClientAsync();
                Assert.True(connection.Wait(10000), "the reader did not connect");
                return connection.Result;
            };
            try
            {
                // Started before the listener exists, the reader fails to connect, and it is
                // stopped a second later while it waits to retry.
                reader.Start();
                Thread.Sleep(1000);
                reader.Stop();
                clock.Start();
                Thread.Sleep(6000);
                // Six seconds with the listener up and no pending connection show that the stopped
                // reader did not retry.
                Assert.False(clock.Pending());

                reader.Start();
                // The first connection is closed at once, so the reader must connect a second time
                // for the next accept to succeed within 10 s.
                accept().Close();
                using (accept())
                {
                    // Over two seconds on the open second connection the process must use less
                    // than one second of CPU, and no third connection may be pending.
                    TimeSpan cpu = Process.GetCurrentProcess().TotalProcessorTime;
                    Thread.Sleep(2000);
                    Assert.True(Process.GetCurrentProcess().TotalProcessorTime - cpu < TimeSpan.FromSeconds(1), "busy on the closed connection");
                    Assert.False(clock.Pending());
                }
            }
            finally
            {
                reader.Stop();
                clock.Stop();
                Test.DefaultSettings();
            }
        }
    }
}
