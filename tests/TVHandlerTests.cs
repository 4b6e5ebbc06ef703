using System.Collections.Generic;
using System.Threading.Tasks;
using DraleLia.TV;
using Xunit;

namespace DraleLia.Tests
{
    public class TVHandlerTests
    {
        [Fact]
        public void StatusIsPolledAndTransactionsArePostedOnce()
        {
            // Outside xunit's synchronization context, as Updater's threads call it, on a machine
            // whose culture writes times with dots.
            Task.Run(() =>
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(null);
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fi-FI");
                PostTransaction();
            }).GetAwaiter().GetResult();
        }

        private static void PostTransaction()
        {
            int port = Test.FreePort();
            using (var tv = new StandIn("http_services.py", $"tv --port {port}"))
            {
                var handler = new TVHandler();
                var statuses = new List<string>();
                handler.StatusChanged += (sender, status) => { lock (statuses) statuses.Add(status); };
                handler.SetAddress($"127.0.0.1:{port}");
                Assert.True(Test.WaitUntil(() => { lock (statuses) return statuses.Contains("TV: Connected"); }));

                var transaction = new Transaction("device-C1", "uuid-1", "13.12.2026 10:15:03.456", 12, "TIM", 7);
                transaction.TextContent = "STATIONALIAS:C1#TAGID:";
                handler.AddTransaction(transaction);
                handler.AddTransaction(transaction);
                Assert.True(tv.Printed("DeviceId=device-C1 BibTag=12 Time=2026-12-13 10:15:03.456 TransType=TIM UUID=uuid-1 TUID=7 TransContent=STATIONALIAS:C1#TAGID: "));
                System.Threading.Thread.Sleep(500);
                Assert.Single(tv.Lines, line => line.Contains("uuid-1"));
                handler.StopTimer();
            }
        }
    }
}
