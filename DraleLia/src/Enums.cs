/*
 * Defines integer-backed states for the serial port, timing, storage target and upload sync, plus
 * a nested namespace that lists clock models.
 */
namespace DraleLia
{
	public enum SerialPortStatus
	{
		ClosedOrError = 0,
		WaitingForData = 1,
		OpenAndReceiving = 2,
	}
	
	public enum TimeStatus
	{
		Running = 0,
		StoppedTemporarily = 1,
		Stopped = 2,
		
	}
	
	public enum StorageType
	{
		PrimaryService = 0,
		SecondaryService = 1,
	}

    /// <summary>
    /// Each member's number is set explicitly, so a stored integer converts back to the same member
    /// even if the members are reordered.
    /// </summary>
    public enum SyncStatus
    {
        ReadyForUpload = 0,
        Retry = 1,
        Failed = 2,
        UploadedOk = 3,
        GetResultsOk = 4,
        DeletedOk = 5
    }
	
	namespace Clocks
	{
		public enum ClockType
		{
			TimyStopWatch = 0,
			CometMemo = 1,
			TagHeuer = 2,
			TDC4000 = 3,
			TDC800X = 4,
		    S4Program3 = 5,
		    S4Program0 = 6,
            Emit = 7,
		    OPTIc2 = 8,
            ClockTDC800XProgramParallellNet = 9,
		    TimyUsbStopWatch = 10,
		    MyLapsP3 = 11,
			Sportel = 12,
		}
	}
}
