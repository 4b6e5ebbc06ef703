/*
 * Holds shared string constants: column key names, two transaction type codes, an application
 * folder name and a timestamp format. Because these are compile-time constants, their values are
 * copied into each referencing assembly when it is built.
 */
namespace DraleLia
{
	public static class Constants
	{	
		public const string APPLICATION_FOLDER = "ValtaTo";
		public const string ID_COLUMN_KEY = "ID";
		public const string DEVICEID_COLUMN_KEY = "DeviceID";
		public const string UUID_COLUMN_KEY = "UUID";
		public const string REFUUID_COLUMN_KEY = "RefUUID";
		public const string CRTIME_COLUMN_KEY = "CrTime";
		public const string BIBTAG_COLUMN_KEY = "BibTag";
		public const string TRANSTYPE_COLUMN_KEY = "TransType";
        public const string TEXTCONTENT_COLUMN_KEY = "TextContent";
        public const string PRIMARY_TRANSFERSTATE_COLUMN_KEY = "PrimaryTransferState";
        public const string SECONDARY_TRANSFERSTATE_COLUMN_KEY = "SecondaryTransferState";
        public const string TUID_COLUMN_KEY = "TUID";
        public const string EDIT_FLAG_COLUMN_KEY = "EditFlag";
        public const string LAST_READ_COLUMN_KEY = "LastRead";
		public const string SERIAL_NUMBER_COLUMN_KEY = "SerialNumber";
		public const string READ_COUNT_COLUMN_KEY = "ReadCount";
		public const string UNIQUE_COUNT_COLUMN_KEY = "UniqueCount";
		/// <summary>
		/// The key text here differs from the constant names: the primary count maps to "DbCount"
		/// and the secondary count to "WsCount".
		/// </summary>
		public const string PRIMARY_COUNT_COLUMN_KEY = "DbCount";
		public const string SECONDARY_COUNT_COLUMN_KEY = "WsCount";
		public const string TIME_STOPPED_COLUMN_KEY = "TimeStopped";
		public const string SET_TIME_BUTTON_COLUMN = "SetTimeButtonColumn";
		public const string DELETE_BUTTON_COLUMN = "DeleteButtonColumn";	
        public const string TimingTransaction = "TIM";
        public const string DeleteTransaction = "DISABLE";
        /// <summary>
        /// Day first, then month and four-digit year, followed by a 24-hour clock with three
        /// fractional digits for milliseconds.
        /// </summary>
        public const string TimeFormat = "dd.MM.yyyy HH:mm:ss.fff";
    }
}
