/*
 * Plain property bags for clock configuration: one holds the type, IP and port of a TCP clock, the
 * other holds the type, start-number flag, port, baud rate and stop bits of a serial clock, all
 * stored as strings.
 */
namespace DraleLia.Clocks
{
    public class ClockSettingsTCP
    {
        public string ClockType { get; set; }
        public int Port { get; set; }
        public string Ip { get; set; }

        public ClockSettingsTCP()
        {

        }
    }
    public class ClockSettings
    {
        public string ClockType { get; set; }
        public string ClockSendsStartNumber { get; set; }
        public string ClockPort { get; set; }
        public string BaudRate { get; set; }
        public string StopBits { get; set; }


        public ClockSettings()
        {

        }
    }
}
