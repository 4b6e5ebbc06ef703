/*
 * Parses carriage-return-terminated records from a serial clock and raises Pass only for C-mode
 * records. ParseCommand raises DataReceived, runs execute on the text before the first carriage
 * return and returns the remainder. Unlike the S4 parsers, it does not strip line feeds. execute
 * reads a mode letter from column 3 and ignores DISQ records and D, A and B records. For C records
 * it sends a padded time with IsUsedTime set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DraleLia.Clocks
{
    public class ClockTDC4000 : IClock
    {
        public string Name
        {
            get
            {
                return "TDC4000";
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

            if (command.Contains("\r"))
            {
                string cmd = command.Substring(0, command.IndexOf("\r"));

                this.execute(cmd);
                return command.Substring(cmd.Length + 1);
            }
            return command;
        }
        public event EventHandler<ClockPassEventArgs> Pass;

        private void execute(string data)
        {
            try
            {

                // Records shorter than eight characters throw on these substrings, and the empty
                // catch drops them.
                string cmd = data.Substring(3, 1);
                if (data.Substring(4, 4) == "DISQ")
                    return;

                if (cmd == "D")
                {
                    //Time mode
                    return;
                }
                if (cmd == "A")
                {
                    //Print mode
                    return;
                }
                if (cmd == "B")
                {
                    //Custom
                    return;
                }

                if (cmd == "C")
                {
                    // The start number comes from columns 0-2 and the time from columns 8-19. A
                    // shorter record throws here and is dropped.
                    var StartNumber = data.Substring(0, 3).Trim();
                    string time = data.Substring(8, 12).Trim();


                    string[] timeb = time.Replace('.', ':').Split(':');
                    // Pads the time to four colon fields. "12:34.56" splits into three parts and
                    // becomes "0:12:34.56". "34.56" splits into two and becomes "0:0:34.56".
                    // Four-part times are left as they are.
                    if (timeb.Count() == 3)
                        time = "0:" + time;
                    if (timeb.Count() == 2)
                        time = "0:0:" + time;

                    this.TriggerPass(time, "", StartNumber);
                }


            }
            catch { }
        }

        private void TriggerPass(string Time, string StationAlias, string StartNumber)
        {
            if (this.Pass != null)
            {
                ClockPassEventArgs args = new ClockPassEventArgs(Time, StationAlias, this.HasStartNumber ? StartNumber : "");
                // IsUsedTime is always true for passes from this clock.
                args.IsUsedTime = true;
                this.Pass(this, args);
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
