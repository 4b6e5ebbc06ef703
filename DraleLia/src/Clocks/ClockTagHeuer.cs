/*
 * Turns a carriage-return-delimited text stream into Pass events with an empty station alias.
 * ParseCommand recurses until every complete record is processed, returning only the unterminated
 * tail. execute acts only on records starting with "T"; all others are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DraleLia.Clocks
{
    public class ClockTagHeuer : IClock
    {
        public string Name { get { return "TagHeuer"; } }

        public bool UsesSerialPort() { return true; }

        public bool HasStartNumber { get; set; }

        public string ParseCommand(string command)
        {
            if (DataReceived != null)
            {
                DataReceived(this, new EventArgs());
            }

            // Recursion drains all complete records. For example, "a\rb\r" executes both and
            // returns "".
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
                if (data.StartsWith("T"))
                {
                    // Characters 8–10 hold the start number with leading zeros removed, so "007"
                    // becomes "7" and "000" becomes "". The time is read from characters 15–28, so
                    // a record shorter than 29 characters throws and is discarded by the catch.
                    string startnumber = data.Substring(8, 3).Trim().TrimStart('0');
                    string stationAlias = "";
                    string tid = data.Substring(15, 14).Trim();
                    string microseconds = "";
                    // A time over 12 characters gives a tenths value from its last digit times
                    // 100. For example, a last digit of 3 gives "300".
                    if (tid.Length > 12)
                    {
                        microseconds = (Int32.Parse(tid.Substring(tid.Length - 1)) * 100).ToString();
                    }



                    TriggerPass(tid, stationAlias, startnumber, null, DateTime.Now, false, microseconds);

                }

            }
            catch (Exception) { }
        }

        private void TriggerPass(string Time, string StationAlias, string StartNumber, string usedTime, DateTime readTime, bool clear = false, string MicroSeconds = "")
        {
            if (Pass != null)
            {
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
