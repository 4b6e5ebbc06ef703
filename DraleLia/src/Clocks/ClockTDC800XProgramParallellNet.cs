/*
 * Turns a carriage-return-delimited text stream into Pass events. ParseCommand recurses until no
 * complete record is left, so one call drains every finished record and returns the unterminated
 * tail. execute reads fixed columns from each record and folds channel names into a small set.
 * TriggerPass then sends the result either as a time or as a used time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DraleLia.Clocks
{
    public class ClockTDC800XProgramParallellNet : IClock
    {
        public string Name { get { return "TDC800XProgramParallellNet"; } }

        public bool UsesSerialPort() { return true; }

        public bool HasStartNumber { get; set; }

        public string ParseCommand(string command)
        {
            if (DataReceived != null)
            {
                DataReceived(this, new EventArgs());
            }

            // The recursion processes every record, not only the first. For example, "a\rb\rc"
            // executes "a" and then "b", and returns "c".
            if (command.Contains("\r"))
            {
                string operation = command.Substring(0, command.IndexOf("\r"));
                execute(operation);
                return ParseCommand(command.Substring(operation.Length + 1));
            }
            return command;
        }

        public event EventHandler<ClockPassEventArgs> Pass;

        private void execute(string data)
        {

            try
            {
                // Records starting with "?", "m", "b" or "d" are ignored.
                if (data.StartsWith("?"))
                {
                    return;
                }
                if (data.StartsWith("m"))
                {
                    return;
                }
                if (data.StartsWith("c"))
                {
                    // Column layout: characters 1–4 hold the start number, 6–9 the channel info,
                    // and 10–23 the time. This branch has no length check, so a "c" record shorter
                    // than 24 characters throws and is dropped by the catch.
                    string startnumber = data.Substring(1, 4).Trim();
                    string info = data.Substring(6, 4).Trim();
                    string tid = data.Substring(10, 14).Trim();
                    string microseconds = "";
                    // A time over 12 characters gives a tenths value from its last digit times
                    // 100. For example, "12:34:56.1237" has last digit 7, giving "700".
                    if (tid.Length > 12)
                    {
                        microseconds = (Int32.Parse(tid.Substring(tid.Length - 1)) * 100).ToString();
                    }

                    if (info.StartsWith("C"))
                    {

                        // Passes from "c" records are raised with Clear set to true.
                        TriggerPass(tid, info, startnumber, null, DateTime.Now, true, microseconds);

                    }
                    return;
                }
                else if (data.StartsWith("b"))
                {
                    return;
                }
                else if (data.StartsWith("d"))
                {
                    return;
                }
                else if (data.Length >= 26)
                {
                    string startnumber = data.Substring(1, 4).Trim();
                    string info = data.Substring(6, 4).Trim();
                    string tid = data.Substring(10, 14).Trim();
                    string microseconds = "";
                    if (tid.Length > 12)
                    {
                        microseconds = (Int32.Parse(tid.Substring(tid.Length - 1)) * 100).ToString();
                    }

                    // A trailing "M" is stripped, so "C2M" becomes "C2".
                    if (info == "C0M")
                        info = "C0";
                    if (info == "C1M")
                        info = "C1";
                    if (info == "C2M")
                        info = "C2";
                    if (info == "C3M")
                        info = "C3";
                    if (info == "C4M")
                        info = "C4";


                    // Because this runs after the M-stripping, "C3M" and "C4M" also end up as "C0"
                    // and "C1".
                    if (info == "C3")
                        info = "C0";
                    if (info == "C4")
                        info = "C1";



                    // C0 and C1 are reported as times. Any other "C" channel, such as "C2", is
                    // reported as a used time, with IsUsedTime set to true.
                    if (info.StartsWith("C0") || info.StartsWith("C1"))
                    {
                        TriggerPass(tid, info, startnumber, null, DateTime.Now, false, microseconds);
                    }
                    else if (info.StartsWith("C"))
                    {
                        TriggerPass(null, info, startnumber, tid, DateTime.Now, false, microseconds);
                    }

                }

            }
            catch (Exception) { }
        }

        private void TriggerPass(string Time, string StationAlias, string StartNumber, string usedTime, DateTime readTime, bool clear = false, string MicroSeconds = "")
        {
            if (Pass != null)
            {
                // Exactly one of Time or usedTime is non-null at each call site, and this line
                // puts that value into the time slot.
                ClockPassEventArgs data = new ClockPassEventArgs(Time ?? usedTime, StationAlias, HasStartNumber ? StartNumber : "");
                data.IsUsedTime = usedTime != null;
                data.ReadTime = readTime;
                data.Clear = clear;
                data.MicroSeconds = MicroSeconds;
                Pass(this, data);
            }
        }

        /// <summary>
        /// Returns an empty list whatever bytes are passed in.
        /// </summary>
        public List<byte> ParseCommandRaw(List<byte> data)
        {
            return new List<byte>();
        }

        public event EventHandler<ClockPassEventArgs> Shooting;
        public event EventHandler DataReceived;
    }
}
