/*
 * Parses carriage-return-terminated records from a serial clock and raises Pass events that carry
 * a read time, a clear flag and a microsecond part. ParseCommand calls itself on the remainder, so
 * every complete record in the input runs in order and only the trailing partial record is
 * returned. DataReceived fires on each of those calls. execute dispatches on the first character:
 * c records report clears, and ?, m, b and d records are ignored. Any other record of at least 26
 * characters is a regular pass. TriggerPass chooses which time field to send.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DraleLia.Clocks
{
    public class ClockTDC800XProgram0 : IClock
    {
        public string Name
        {
            get
            {
                return "TDC800XProgram0";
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

            if(command.Contains("\r"))
            {
                string cmd = command.Substring(0, command.IndexOf("\r") );

                this.execute(cmd);
                // For "r1\rr2\rpart" this executes r1 and then r2 and returns "part".
                return ParseCommand(command.Substring(cmd.Length + 1));
            }
            return command;
        }



        public event EventHandler<ClockPassEventArgs> Pass;

        private void execute(string data)
        {
            try
            {
                //Test mode - on
                if (data.StartsWith("?"))
                {
                    return;
                }

                //Test mode - TestOutput
                if (data.StartsWith("m"))
                {
                    return;
                }

                // Start & Finish -- csak CLEAR
                if (data.StartsWith("c"))
                {
                    // The start number is in columns 1-4, the station alias in columns 6-9 and the
                    // time in columns 10-23. Shorter records throw and are dropped by the catch.
                    var StartNumber = data.Substring(1, 4).Trim();
                    string StationAlias = data.Substring(6, 4).Trim();
                    string time = data.Substring(10, 14).Trim();


                    // Mikromásodperc

                    string microTime = "";
                    if (time.Length > 12 )
                    {
                        // A trimmed time longer than 12 characters carries an extra digit. That
                        // last digit times 100 becomes MicroSeconds, so "12:34:56.7891" gives
                        // "100". A non-digit there throws and drops the record.
                        microTime = ( int.Parse( time.Substring(time.Length - 1) ) * 100 ).ToString();
                    }

                    if (StationAlias.StartsWith("C"))
                    {
                        // Only aliases starting with C raise a pass, and the pass is flagged as a
                        // clear.
                        this.TriggerPass( time, StationAlias, StartNumber, null, DateTime.Now,true, microTime);
                    }


                    return;
                }
                
                //Idő mód - TDC800X
                if (data.StartsWith("b"))
                {
                    return;
                }
                
                
                //Idő mód - Summit
                if (data.StartsWith("d"))
                {
                    return;
                }




                //EQ direct parsing
                if (data.Length >= 26)
                {
                    var StartNumber = data.Substring(1, 4).Trim();
                    string StationAlias = data.Substring(6, 4).Trim();
                    string time = data.Substring(10, 14).Trim();


                    // Mikromásodperc

                    string microTime = "";
                    if (time.Length > 12)
                    {
                        microTime = (int.Parse(time.Substring(time.Length - 1)) * 100).ToString();
                    }


                    // Aliases C0M to C4M lose their trailing M, so they match the plain station
                    // names below.
                    if (StationAlias == "C0M")
                        StationAlias = "C0";

                    if (StationAlias == "C1M")
                        StationAlias = "C1";

                    if (StationAlias == "C2M")
                        StationAlias = "C2";

                    if (StationAlias == "C3M")
                        StationAlias = "C3";

                    if (StationAlias == "C4M")
                        StationAlias = "C4";

                    // C0 and C1 stations send the time in the Time argument. Other C stations send
                    // it as usedTime, which makes TriggerPass set IsUsedTime.
                    if (StationAlias.StartsWith("C0") || StationAlias.StartsWith("C1"))
                    {
                        this.TriggerPass(time, StationAlias, StartNumber, null, DateTime.Now, false, microTime);
                    }
                    else if (StationAlias.StartsWith("C"))
                    {
                        this.TriggerPass(null, StationAlias, StartNumber, time, DateTime.Now, false, microTime);
                    }

                }

            }
            catch (Exception ex)
            {
                
            }
        }

        private void TriggerPass(string Time, string StationAlias, string StartNumber, string usedTime, DateTime readTime, bool clear = false, string MicroSeconds = "")
        {
            if (this.Pass != null)
            {
                // When Time is null, the usedTime value is sent instead, and IsUsedTime records
                // which of the two was used.
                ClockPassEventArgs args = new ClockPassEventArgs(Time == null ? usedTime : Time, StationAlias, this.HasStartNumber ? StartNumber : "");
                args.IsUsedTime = usedTime != null;
                args.ReadTime = readTime;
                args.Clear = clear;
                args.MicroSeconds = MicroSeconds;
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
