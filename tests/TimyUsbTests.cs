using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Daldemex;
using Xunit;

namespace DraleLia.Tests
{
    public class TimyUsbTests
    {
        [Fact]
        public void LineSplitOverTwoReadsIsRaisedOnceWholeAfterBothChunks()
        {
            // The device is a temp file named through TIMYUSB_DEVICE, so appending text to it
            // stands in for a read from the clock.
            string device = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("TIMYUSB_DEVICE", device);
            var raw = new List<string>();
            var lines = new List<string>();
            var timy = new TimyUsb();
            timy.RawReceived += (s, e) => { lock (raw) raw.Add(e.Data); };
            timy.LineReceived += (s, e) => { lock (lines) lines.Add(e.Data); };
            try
            {
                timy.Start();
                Assert.Equal(1, timy.ConnectedDevicesCount);
                File.AppendAllText(device, " 0012 C1  10:1");
                Assert.True(SpinWait.SpinUntil(() => { lock (raw) return raw.Count == 1; }, 5000));
                // The first chunk has no carriage return, so it is raised raw but held back as a
                // line.
                Assert.Empty(lines);
                File.AppendAllText(device, "5:03.4567 00\r 0013");
                Assert.True(SpinWait.SpinUntil(() => { lock (lines) return lines.Count == 1; }, 5000));
                Assert.Equal(" 0012 C1  10:15:03.4567 00", lines[0]);
                // Raw events carry each chunk exactly as read. The trailing " 0013" has no
                // carriage return yet, so only one line is raised.
                Assert.Equal(new[] { " 0012 C1  10:1", "5:03.4567 00\r 0013" }, raw);
            }
            finally
            {
                timy.Dispose();
                File.Delete(device);
            }
        }
    }
}
