/*
 * Starts the built DraleLia.exe under mono as a separate process and checks it from outside. One
 * test checks that its main window writes the manual timing file; another checks that a time sent
 * to its time sync UDP port reaches its TCP clients as a TimeOffset line. StartedProgram copies
 * the build to a temporary folder, rewrites its config and starts it. xUnit shares one
 * StartedProgram across ProgramTests as a class fixture and disposes it after the last test, which
 * kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DraleLia.Timesync;
using Xunit;

namespace DraleLia.Tests
{
    /// <summary>
    /// DraleLia.exe started from its own folder, as a user starts it, with its own home folder.
    /// </summary>
    public sealed class StartedProgram : IDisposable
    {
        public readonly int TcpServerPort = Test.FreePort();
        public readonly string Home = Test.TempFolder();
        private readonly Process process;

        public StartedProgram()
        {
            // The test assembly's folder below tests, such as bin/Debug, is mapped to the same
            // folder below DraleLia to find the program's build.
            string build = Path.Combine(Test.Root, "DraleLia", Path.GetDirectoryName(typeof(Test).Assembly.Location).Substring(Path.Combine(Test.Root, "tests").Length + 1));
            string folder = Test.TempFolder();
            foreach (string file in Directory.GetFiles(build))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            string config = Path.Combine(folder, "DraleLia.exe.config");
            // The config is rewritten so that the service URL points at a free local port and the
            // TCP server port value 10010 becomes TcpServerPort.
            File.WriteAllText(config, File.ReadAllText(config)
                .Replace("http://ws2.timingservice.example:5050", $"http://127.0.0.1:{Test.FreePort()}")
                .Replace("<value>10010</value>", $"<value>{TcpServerPort}</value>"));
            var start = new ProcessStartInfo("mono", "DraleLia.exe") { UseShellExecute = false, WorkingDirectory = folder };
            // HOME points at a temporary folder, so the program's .config files land under Home,
            // where the first test looks for them.
            start.EnvironmentVariables["HOME"] = Home;
            process = Process.Start(start);
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }

    public class ProgramTests : IClassFixture<StartedProgram>
    {
        private readonly StartedProgram program;

        public ProgramTests(StartedProgram program)
        {
            this.program = program;
        }

        [Fact]
        public void StartOpensTheMainWindowWhichLoadsTheManualTimingRow()
        {
            string manual = Path.Combine(program.Home, ".config", "ValtaTo", "manual_transactions.txt");
            // This polls for up to 30 s, until the started program has written the file with a TIM
            // row.
            Assert.True(Test.WaitUntil(() => File.Exists(manual) && File.ReadAllText(manual).Contains(";TIM;"), 30000));
        }

        [Fact]
        public void TimeSyncListenerReturnsToItsCaller()
        {
            // Building a Udp listener on a free loopback port must return within 5 s.
            Assert.True(Task.Run(() => new Udp(IPAddress.Loopback, Test.FreePort())).Wait(5000));
        }

        [Fact]
        public void TimeReceivedOnTheTimeSyncPortReachesLocalTcpClientsAsTimeOffset()
        {
            TcpClient client = null;
            // Connection attempts are retried for up to 30 s while the program brings up its TCP
            // server.
            Assert.True(Test.WaitUntil(() =>
            {
                try { client = new TcpClient("127.0.0.1", program.TcpServerPort); return true; }
                catch (SocketException) { return false; }
            }, 30000));
            using (client)
            using (var udp = new UdpClient())
            {
                System.Threading.Thread.Sleep(500);
                // The time sent is two seconds behind the local clock, so the offset should be
                // about 2000; the check parses fields[1] and accepts 1500 to 10000.
                byte[] time = Encoding.UTF8.GetBytes(DateTime.Now.AddSeconds(-2).ToString("HH:mm:ss.fff"));
                // The time goes to port 9876, the program's time sync port.
                udp.Send(time, time.Length, "127.0.0.1", 9876);
                client.ReceiveTimeout = 10000;
                string line = new StreamReader(client.GetStream()).ReadLine();
                string[] fields = line.Split('|');
                Assert.Equal("TimeOffset", fields[0]);
                Assert.InRange(long.Parse(fields[1]), 1500, 10000);
            }
        }
    }
}
