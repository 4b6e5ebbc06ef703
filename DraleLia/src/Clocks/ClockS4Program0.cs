/*
 * Turns carriage-return-terminated text records from a serial-port clock into Pass events.
 * ParseCommand raises DataReceived, strips line feeds, sends the text before the first carriage
 * return to execute and returns the rest for the caller to keep and resend. Only one record is
 * handled per call. execute reads a fixed-column record, and TriggerPass raises the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DraleLia.Clocks
{
    public class ClockS4Program0 : IClock
    {
        public string Name
        {
            get
            {
                return "S4Program0";
            }
        }

        public bool UsesSerialPort()
        {
            return true;
        }

        public bool HasStartNumber { get; set; }

        public string ParseCommand(string command)
        {
            if (this.DataReceived != null)
                this.DataReceived(this, new EventArgs());

            command = command.Replace("\n", "");

            if (command.Contains("\r"))
            {
                string cmd = command.Substring(0, command.IndexOf("\r"));

                this.execute(cmd);
                // Drops the record and its carriage return, so "A\rB" returns "B". Input with no
                // carriage return comes back unchanged as a partial record.
                return command.Substring(cmd.Length + 1);
            }
            return command;
        }



        public event EventHandler<ClockPassEventArgs> Pass;

        private void execute(string data)
        {
            // An empty record makes Substring throw, and the empty catch drops it silently along
            // with any other malformed record.
            try
            {
                //Test mode - on
                if (data.Substring(0, 1) == " ")
                {
                    return;
                }


                //EQ direct parsing
                if (data.Length >= 21)
                {
                    string time = data.Substring(9, 12).Trim();
                    // The start number is in columns 0-3 and the time in columns 9-20. The station
                    // is always reported as C0.
                    string StartNumber = data.Substring(0, 4).Trim();
                    string StationAlias = "C0";

                    this.TriggerPass(time, StationAlias, StartNumber);
                }

            }
            catch (Exception ex)
            {

            }
        }

        private void TriggerPass(string Time, string StationAlias, string StartNumber)
        {
            if (this.Pass != null)
                this.Pass(this, new ClockPassEventArgs(Time, StationAlias, this.HasStartNumber ? StartNumber : ""));
        }

        public List<byte> ParseCommandRaw(List<byte> data)
        {
            return new List<byte>();
        }
        public event EventHandler<ClockPassEventArgs> Shooting;
        public event EventHandler DataReceived;
    }

}
