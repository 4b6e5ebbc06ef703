/*
 * Parses a text stream of CRLF-terminated, tab-separated records into Pass events on channel "C1".
 * ParseCommand cuts one record per call and returns the rest. Each record's time and start number
 * are normalised before Pass is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DraleLia.Clocks
{
    public class ClockOPTIc2 : IClock
    {
        public string Name { get { return "OPTIc2"; } }

        public bool UsesSerialPort() { return true; }

        public bool HasStartNumber { get; set; }

        /// <summary>
        /// Only the first complete record is handled per call. For example, "x\r\nrest" executes
        /// "x" and returns "rest", so further records need further calls. Text without CRLF is
        /// returned unchanged.
        /// </summary>
        public string ParseCommand(string command)
        {
            // Raised on every call, even when no complete record has arrived yet.
            if (DataReceived != null)
            {
                DataReceived(this, new EventArgs());
            }

            if (command.Contains("\r\n"))
            {
                string optic2command = command.Substring(0, command.IndexOf("\r\n"));
                execute(optic2command);
                return command.Substring(optic2command.Length + 2);
            }
            return command;
        }

        public event EventHandler<ClockPassEventArgs> Pass;

        private void execute(string data)
        {
            try
            {
                // Field 1 is the time and field 2 the start number. A record with fewer than three
                // fields throws, and the catch below logs it.
                string[] parts = data.Split('\t');
                string startNumber = parts[2].Trim();
                string time = parts[1].Trim();
                // A time with one colon, such as "12:34.5", gets an hours part and becomes
                // "00:12:34.5".
                if (time.Split(':').Count() == 2)
                    time = "00:" + time;
                TriggerPass(time, "C1", startNumber);
            }
            catch (Exception e)
            {
                logger.Error("Caught exception executing clock command.", e);
            }
        }

        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(ClockOPTIc2));


        private void TriggerPass(string Time, string StationAlias, string StartNumber)
        {
            if (Pass != null)
            {
                // The start number is blanked unless HasStartNumber is set.
                Pass(this, new ClockPassEventArgs(Time, StationAlias, HasStartNumber ? StartNumber : ""));
            }
        }

        /// <summary>
        /// Returns an empty list whatever bytes are passed in.
        /// </summary>
        public List<byte> ParseCommandRaw(List<byte> data)
        {
            return new List<byte>();
        }

        /// <summary>
        /// Not raised anywhere in this class.
        /// </summary>
        public event EventHandler<ClockPassEventArgs> Shooting;
        public event EventHandler DataReceived;
    }
}
