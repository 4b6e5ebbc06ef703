using System;
using System.Data;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using RendaRel;
using RendaRel.SyriTraService;
using Xunit;

namespace DraleLia.Tests
{
    public class RendaRelTests
    {
        [Fact]
        public void HotListAddThenListAgainstTheResultsService()
        {
            int port = Test.FreePort();
            using (new StandIn("syritra_service.py", $"--port {port} --user timer --password secret"))
            {
                var client = new SyriTraSoapPortClient(new BasicHttpBinding(), new EndpointAddress($"http://127.0.0.1:{port}/SyriTraWeb/SyriTra"));
                int sqlcode;
                client.addToHotList("timer", "secret", "7", "101", out sqlcode);
                Assert.Equal(0, sqlcode);
                DataSet hotList = client.getHotList("timer", "secret", "7", out sqlcode);
                Assert.Equal(0, sqlcode);
                Assert.Equal("101", hotList.Tables[0].Rows[0]["Startnummer"]);
            }
        }

        /// <summary>
        /// The Delcom stand-in reads the button state from DELCOM_STATE (see stubs/delcom); the
        /// registry entry comes from stubs/delcom/install-registry.sh.
        /// </summary>
        [Fact]
        public void HeldPressRaisesTrykketOnce()
        {
            // Without xunit's synchronization context, as a program's own thread: xunit would
            // wait for the BackgroundWorker that Knapp polls on, which never ends.
            Task.Run(() =>
            {
                SynchronizationContext.SetSynchronizationContext(null);
                HeldPress();
            }).GetAwaiter().GetResult();
        }

        private static void HeldPress()
        {
            string state = Path.Combine(Test.TempFolder(), "state");
            File.WriteAllText(state, "255 253 0 0 0 0 8 0");
            Environment.SetEnvironmentVariable("DELCOM_STATE", state);
            int presses = 0;
            Knapp.Instance.trykket += (sender, e) => Interlocked.Increment(ref presses);
            Assert.Equal("Value just now: 255253000080", Knapp.Instance.getCurrentStateValue());

            File.WriteAllText(state, "254 253 0 0 0 0 8 0");
            Thread.Sleep(1000);
            File.WriteAllText(state, "255 253 0 0 0 0 8 0");
            Thread.Sleep(300);
            Assert.Equal(1, presses);
        }
    }
}
