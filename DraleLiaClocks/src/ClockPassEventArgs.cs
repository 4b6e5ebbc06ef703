/*
 * Holds one pass reported by a clock, with its time, station alias and start number plus optional
 * chip, serial and raw message details.
 */
using System;
namespace DraleLia.Clocks
{
	public class ClockPassEventArgs: EventArgs
	{
		public string Startnummer {get; set;}
		public string Time {get; set;}
		public string Alias {get; set;}
		public bool IsUsedTime { get; set; }  //設定為ＵＳＥＤ時間
        public bool Clear { get; set; }       //接收時間清楚重新量測
		public string ChipID { get; set; }    //ChipID
		public string TransContent {get;set;} //選手所傳時間訊息
        public DateTime ReadTime { get; set; }//讀取時間
        public string MicroSeconds { get; set; }  //時間之微秒
        public string SerialNumber { get; set; } //對時機號碼
		/// <summary>
		/// Only time, alias and start number are set here. IsUsedTime starts false and MicroSeconds
		/// starts empty, while ChipID, SerialNumber and TransContent stay null until assigned.
		/// </summary>
		public ClockPassEventArgs(string time, string stationAlias, string startNumber)
		{
			this.Time = time;
			this.Alias = stationAlias;
			this.Startnummer = startNumber;
			IsUsedTime = false;
            MicroSeconds = "";
		}
        public override string ToString()
        {
            // ReadTime goes through ToUniversalTime, so a Local or Unspecified value is shifted by
            // the machine's offset.
            return string.Format("BIB={0}, Time={1}, Alias={2}, IsUsedTime={3}, Clear={4}, ChipID={5}, ReadTime={6}, MicroSeconds={7}, SerialNumber={8}",
                Startnummer, Time, Alias, IsUsedTime, Clear, ChipID, ReadTime.ToUniversalTime(), MicroSeconds, SerialNumber);
        }
    }
		
}
