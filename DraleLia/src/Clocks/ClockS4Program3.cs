/*
 * Reads carriage-return-terminated records from a serial-port clock and raises Pass with a station
 * alias and a time but no start number. ParseCommand strips line feeds, executes only the text
 * before the first carriage return and returns the rest. execute skips records that start with a
 * space. It reads the station code from columns 5-7 and the time from columns 9-20, then maps the
 * station codes onto C-prefixed aliases.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DraleLia.Clocks
{
    public class ClockS4Program3 : IClock
    {
        public string Name
        {
            get
            {
                return "S4Program3";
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
                return command.Substring(cmd.Length + 1);
            }
            return command;
        }



        public event EventHandler<ClockPassEventArgs> Pass;

        private void execute(string data)
        {
            try
            {
                //Test mode - on
                if (data.Substring(0,1) == " ")
                {
                    return;
                }


                //EQ direct parsing
                if (data.Length >= 21)
                {
                    string StationAlias = data.Substring(5, 3).Trim();
                    string time = data.Substring(9, 12).Trim();


                    // SZ is reported as the C0 station.
                    if(StationAlias == "SZ")
                    {
                        StationAlias = "C0";
                    }


                    if (StationAlias.StartsWith("K0"))
                    {
                        // Keeps only the third character, so "K03" becomes "C3".
                        StationAlias = "C" + StationAlias.Substring(2, 1);
                    }


                    if (StationAlias.StartsWith("K1"))
                    {
                        // Keeps the last two characters, so "K12" becomes "C12". Codes that match
                        // none of these rules pass through unchanged.
                        StationAlias = "C" + StationAlias.Substring(1, 2);
                    }





                    // An empty start number is always passed, so Pass carries none whatever
                    // HasStartNumber says.
                    this.TriggerPass(time, StationAlias, "" );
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
