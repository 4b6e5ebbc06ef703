/*
 * Drives each clock parser that ClockFactory builds, with start numbers on, through sample records
 * and checks the passes and shootings it raises. Each event is written as time, alias, start
 * number and chip joined by bars. Records yields one case per ClockType, each with its records and
 * the lines expected from them. ClockTurnsRecordsIntoPasses feeds the records to the parser until
 * nothing is left or a call consumes nothing. The second test points the USB Timy at a temporary
 * file through an environment variable and reads the passes the clock raises from that file on its
 * own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DraleLia.Clocks;
using Xunit;

namespace DraleLia.Tests
{
    public class ClockTests
    {
        public static IEnumerable<object[]> Records()
        {
            // The trailing "short" record is too short to parse, so only the first line becomes a
            // pass; the TDC800X case below reuses this string.
            string timy = " 0012 C1  10:15:03.4567 00\rshort\r";
            yield return new object[] { ClockType.TimyStopWatch, timy, new[] { "10:15:03.4567|C1|0012|" } };
            // Of the four records only the first two yield passes, the first with alias C0 and the
            // second with C1; the third record and the bare "12" give none.
            yield return new object[] { ClockType.CometMemo, "0021 1  10:20:01.123\r0021 4  10:21:11.456\r0022 3  10:21:12.000\r12\r",
                new[] { "10:20:01.123|C0|0021|", "10:21:11.456|C1|0021|" } };
            yield return new object[] { ClockType.TagHeuer, "T0001   012    10:15:03.12345\rT12\r", new[] { "10:15:03.12345||12|" } };
            // The minutes-and-seconds time 12:34.56 comes out with a zero hour as 0:12:34.56, and
            // the start number keeps its leading zero.
            yield return new object[] { ClockType.TDC4000, "012C    12:34.56    \r01\r", new[] { "0:12:34.56||012|" } };
            yield return new object[] { ClockType.TDC800X, timy + " 0014 C2  00:01:02.1230 00\r",
                new[] { "10:15:03.4567|C1|0012|", "00:01:02.1230|C2|0014|" } };
            // The same record read under two programs: Program3 gives alias C3 and no start
            // number, while Program0 gives C0 and start number 0012.
            yield return new object[] { ClockType.S4Program3, "0012 K03 10:15:03.123\r12\r", new[] { "10:15:03.123|C3||" } };
            yield return new object[] { ClockType.S4Program0, "0012 K03 10:15:03.123\r12\r", new[] { "10:15:03.123|C0|0012|" } };
            // A shooting record with a single dash in its first field takes its time from the T field.
            yield return new object[] { ClockType.Emit,
                "\x02\tN123\tC101\tE19:15:28.52\tY200114093633\x03\r\n\x02K5-1.2-19:15:30.10\tY200114093633\x03\r\n\x02broken\r\n" +
                "\x02K7-2.1\tT19:15:31.20+01:00\tR10150\t\tC-1\tY200114093633\x03\r\n",
                new[] { "19:15:28.52|C101||123", "shooting 19:15:30.10|||1", "shooting 19:15:31.20+01:00|||2" } };
            // The short time 12:34.56 comes out padded to 00:12:34.56, and the line "x" yields
            // nothing.
            yield return new object[] { ClockType.OPTIc2, "1\t12:34.56\t0042\r\nx\r\n", new[] { "00:12:34.56|C1|0042|" } };
            // C0M is channel C0, as the other Timy-format clocks read it.
            yield return new object[] { ClockType.ClockTDC800XProgramParallellNet, " 0012 C0M 10:15:03.4567 00\r 0013 C1M 10:15:04.1200 00\r",
                new[] { "10:15:03.4567|C0|0012|", "10:15:04.1200|C1|0013|" } };
            // 47107.25 seconds after midnight is 13:05:07.25, the time of the only pass; the other
            // three records, among them the one whose time is "abc" and the one with two fields,
            // yield no pass.
            yield return new object[] { ClockType.Sportel, "\x01?;31;1;1;47107.25;\r\n\x01?;0;0;9;47000;\r\n\x01?;32;2;1;abc;\r\n\x01?;33\r\n",
                new[] { "13:05:07.250|C1|31|" } };
            // A P3 packet with chip 9991 (antenna 1) and a time, then a packet too short to read.
            byte[] time = BitConverter.GetBytes(1765620000123000L);
            // The eight time bytes are spliced in through ISO-8859-1, which maps each byte to one
            // char and back, so the test can rebuild the exact packet bytes from this string.
            string p3 = "\x8E\x01\0\0\0\0\0\0\0\0\x03\x04\x07\x27\0\0\x04\x08" + Encoding.GetEncoding("iso-8859-1").GetString(time) + "\x8F\x8E\x8F";
            yield return new object[] { ClockType.MyLapsP3, p3, new[] { "2025-12-13 10:00:00.123|||0" } };
        }

        /// <summary>
        /// Each clock from ClockFactory, with start numbers on, turns its records into passes and
        /// drops the malformed one; what it leaves unparsed is fed back in, as KorenixReader does.
        /// </summary>
        [Theory]
        [MemberData(nameof(Records))]
        public void ClockTurnsRecordsIntoPasses(ClockType type, string records, string[] expected)
        {
            IClock clock = ClockFactory.GetClock(type, true);
            var passes = new List<string>();
            clock.Pass += (sender, e) => passes.Add($"{e.Time}|{e.Alias}|{e.Startnummer}|{e.ChipID}");
            clock.Shooting += (sender, e) => passes.Add($"shooting {e.Time}|{e.Alias}|{e.Startnummer}|{e.ChipID}");
            // MyLapsP3 is read as bytes through ParseCommandRaw; every other clock takes text
            // through ParseCommand.
            if (type == ClockType.MyLapsP3)
            {
                // ISO-8859-1 turns each char back into the byte it came from, so the packet
                // reaches the parser unchanged.
                List<byte> rest = Encoding.GetEncoding("iso-8859-1").GetBytes(records).ToList();
                int before;
                // Each call parses what it can and returns the rest; the loop ends once the rest
                // is empty or a call leaves its length unchanged, so an unreadable tail stops the
                // loop instead of spinning.
                do
                {
                    before = rest.Count;
                    rest = clock.ParseCommandRaw(rest);
                }
                while (rest.Count > 0 && rest.Count != before);
            }
            else
            {
                string rest = records, before;
                // The same loop for text: it ends when the rest is empty or equal to what the
                // previous call was given.
                do
                {
                    before = rest;
                    rest = clock.ParseCommand(rest);
                }
                while (!string.IsNullOrEmpty(rest) && rest != before);
            }
            // Assert.Equal on sequences also checks order, so the events must come in record
            // order.
            Assert.Equal(expected, passes);
        }

        [Fact]
        public void TimyUsbStopWatchFromClockFactoryReadsTheUsbTimy()
        {
            // The clock reads the temporary file named by TIMYUSB_DEVICE as its device, so lines
            // appended to the file are fed to the clock.
            string device = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("TIMYUSB_DEVICE", device);
            IClock clock = ClockFactory.GetClock(ClockType.TimyUsbStopWatch, true);
            var passes = new List<string>();
            // The lock is needed because the handler can run on the clock's reading thread while
            // the test reads the list.
            clock.Pass += (sender, e) => { lock (passes) passes.Add($"{e.Time}|{e.Alias}|{e.Startnummer}|{e.Clear}"); };
            // A line starting with "c" gives a pass with Clear set and the same time, alias and
            // start number; "?0013" gives no pass, and C0M reads as C0.
            File.AppendAllText(device, " 0012 C0M 10:15:03.4567 00\rc0012 C0  10:15:03.4567 00\r?0013\r");
            // WaitUntil polls until both passes are in, since the clock reads the file on its own.
            Assert.True(Test.WaitUntil(() => { lock (passes) return passes.Count == 2; }));
            Assert.Equal(new[] { "10:15:03.4567|C0|0012|False", "10:15:03.4567|C0|0012|True" }, passes);
            File.Delete(device);
        }
    }
}
