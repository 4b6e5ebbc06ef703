using System;
using System.Collections.Generic;
using System.Globalization;

namespace DraleLia.Clocks
{
    /// <summary>
    /// Sportel: SOH, then fields separated by ';' and ending in ";\r\n": unit address, start
    /// number, channel, command and the time in seconds since local midnight. Command 9 is the
    /// time set that Controller sends, so a record with it is an echo, not a pass.
    /// </summary>
    public class ClockSportel : IClock
    {
        public string Name { get { return "Sportel"; } }

        public bool UsesSerialPort() { return true; }

        public bool HasStartNumber { get; set; }

        public string ParseCommand(string command)
        {
            if (DataReceived != null)
            {
                DataReceived(this, new EventArgs());
            }

            command = command.Replace("\n", "");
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
                string[] fields = data.Substring(data.IndexOf('\x01') + 1).Split(';');
                string startnumber = fields[1].Trim();
                string channel = fields[2].Trim();
                double seconds;
                if (fields[3].Trim() == "9" ||
                    !double.TryParse(fields[4], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    return;
                }

                // For example 47107.25 seconds gives 13:05:07.250.
                string time = DateTime.Today.AddSeconds(seconds).ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture);
                TriggerPass(time, "C" + channel, startnumber);
            }
            catch (Exception) { }
        }

        private void TriggerPass(string Time, string StationAlias, string StartNumber)
        {
            if (Pass != null)
            {
                Pass(this, new ClockPassEventArgs(Time, StationAlias, HasStartNumber ? StartNumber : ""));
            }
        }

        public List<byte> ParseCommandRaw(List<byte> data)
        {
            return new List<byte>();
        }

        public event EventHandler<ClockPassEventArgs> Shooting;
        public event EventHandler DataReceived;
    }
}
