/*
 * Turns carriage-return-terminated text records into Pass events, using the same fixed-column
 * layout and ignored prefixes as the parallel TDC800X parser. Unlike that parser, ParseCommand
 * handles one record per call. Channel names pass through without remapping, and events carry
 * neither a read time nor a used-time flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DraleLia.Clocks
{
    public class ClockTimyStopWatch : IClock
    {
        public string Name { get { return "TimyStopWatch"; } }

        public bool UsesSerialPort() { return true; }

        public bool HasStartNumber { get; set; }

        public string ParseCommand(string command)
        {
            if (DataReceived != null)
            {
                DataReceived(this, new EventArgs());
            }

            // Only the first record is processed. For example, "a\rb\r" executes "a" and returns
            // "b\r", so the caller must call again for the rest.
            if (command.Contains("\r"))
            {
                string operation = command.Substring(0, command.IndexOf("\r"));
                execute(operation);
                return command.Substring(operation.Length + 1);
            }
            return command;
        }

        public event EventHandler<ClockPassEventArgs> Pass;

        private void execute(string data)
        {

            try
            {
                // Records starting with "?", "m", "b" or "d" produce no event.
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
                    // Characters 1–4 hold the start number, 6–9 the channel info, and 10–23 the
                    // time. A shorter "c" record throws and is swallowed by the catch.
                    string startnumber = data.Substring(1, 4).Trim();
                    string info = data.Substring(6, 4).Trim();
                    string tid = data.Substring(10, 14).Trim();
                    string microseconds = "";
                    // The last digit of a time over 12 characters, times 100, becomes the tenths
                    // value. For example, "12:34:56.1235" gives "500".
                    if (tid.Length > 12)
                    {
                        microseconds = (Int32.Parse(tid.Substring(tid.Length - 1)) * 100).ToString();
                    }

                    if (info.StartsWith("C"))
                    {

                        // Passes from "c" records are raised with Clear set to true.
                        TriggerPass(tid, info, startnumber, true, microseconds);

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

                    // Any channel starting with "C" is reported unchanged as a time.
                    if (info.StartsWith("C"))
                    {

                        TriggerPass(tid, info, startnumber, false, microseconds);

                    }

                }

            }
            catch (Exception) { }
        }
        private void TriggerPass(string Time, string StationAlias, string StartNumber, bool clear = false, string MicroSeconds = "")
        {
            if (Pass != null)
            {
                // The start number is blanked unless HasStartNumber is set.
                var data = new ClockPassEventArgs(Time, StationAlias, HasStartNumber ? StartNumber : "");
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
