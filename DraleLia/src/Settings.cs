/*
 * Exposes the program's configuration as typed properties over ApplicationSettingsBase. Each
 * property reads and writes the base indexer under its own name and casts the boxed value to its
 * declared type. When no value is stored, the settings provider turns the DefaultSettingValue
 * string into that type. All callers share one instance through Default, and user-scoped values
 * changed through a setter stay in memory until Save writes them.
 */
using System.Configuration;

namespace DraleLia
{
    /// <summary>
    /// The settings dialog's settings are user-scoped, kept by Save in the user's user.config; the
    /// two without a field in the dialog are application-scoped, read from DraleLia.exe.config.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized marks the instance as thread-safe and returns that same instance, so the
        /// cast back to Settings succeeds and the typed properties stay reachable through Default.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// A separately constructed Settings would hold its own in-memory values, so changes made
        /// through one instance are not seen through the other until they are saved and reloaded.
        /// </summary>
        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UdpEnabled
        {
            // The key comes from nameof, so renaming a property also renames the key it is stored
            // under, and a value saved under the old name is no longer read. The cast is an
            // unboxing, so the stored object must be exactly a bool, which the provider produces
            // from the property type.
            get { return (bool)this[nameof(UdpEnabled)]; }
            // Assigning only changes the in-memory value and raises the base class's change
            // notifications; nothing reaches user.config until Save is called.
            set { this[nameof(UdpEnabled)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10006")]
        public int UdpPortNumber
        {
            // No range check is made here, so any int is stored and returned as given, including
            // values outside the valid port range.
            get { return (int)this[nameof(UdpPortNumber)]; }
            set { this[nameof(UdpPortNumber)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int MaxGridRows
        {
            get { return (int)this[nameof(MaxGridRows)]; }
            set { this[nameof(MaxGridRows)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool PrimarySmsEnabled
        {
            // Each Primary setting has a Secondary twin of the same type and scope, and the two
            // sets are independent: changing one never changes the other.
            get { return (bool)this[nameof(PrimarySmsEnabled)]; }
            set { this[nameof(PrimarySmsEnabled)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SecondarySmsEnabled
        {
            get { return (bool)this[nameof(SecondarySmsEnabled)]; }
            set { this[nameof(SecondarySmsEnabled)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("timing-server.example")]
        public string PrimarySmsHostname
        {
            get { return (string)this[nameof(PrimarySmsHostname)]; }
            set { this[nameof(PrimarySmsHostname)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SecondarySmsHostname
        {
            get { return (string)this[nameof(SecondarySmsHostname)]; }
            set { this[nameof(SecondarySmsHostname)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("61611")]
        public int PrimarySmsPort
        {
            get { return (int)this[nameof(PrimarySmsPort)]; }
            set { this[nameof(PrimarySmsPort)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("61611")]
        public int SecondarySmsPort
        {
            get { return (int)this[nameof(SecondarySmsPort)]; }
            set { this[nameof(SecondarySmsPort)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string PrimaryUsername
        {
            get { return (string)this[nameof(PrimaryUsername)]; }
            set { this[nameof(PrimaryUsername)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string PrimaryPassword
        {
            get { return (string)this[nameof(PrimaryPassword)]; }
            set { this[nameof(PrimaryPassword)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SecondaryUsername
        {
            get { return (string)this[nameof(SecondaryUsername)]; }
            set { this[nameof(SecondaryUsername)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SecondaryPassword
        {
            get { return (string)this[nameof(SecondaryPassword)]; }
            set { this[nameof(SecondaryPassword)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ExternalClockHosts
        {
            // Kept as single strings; any splitting into several hosts, ports or types is left to
            // the code that reads them.
            get { return (string)this[nameof(ExternalClockHosts)]; }
            set { this[nameof(ExternalClockHosts)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ExternalClockPorts
        {
            get { return (string)this[nameof(ExternalClockPorts)]; }
            set { this[nameof(ExternalClockPorts)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ExternalClockTypes
        {
            get { return (string)this[nameof(ExternalClockTypes)]; }
            set { this[nameof(ExternalClockTypes)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string TVAddress
        {
            get { return (string)this[nameof(TVAddress)]; }
            set { this[nameof(TVAddress)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("9090")]
        public int TVPort
        {
            get { return (int)this[nameof(TVPort)]; }
            set { this[nameof(TVPort)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool TVEnabled
        {
            get { return (bool)this[nameof(TVEnabled)]; }
            set { this[nameof(TVEnabled)] = value; }
        }

        /// <summary>
        /// The ChronoTrack controller-list web service; set in DraleLia.exe.config.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://ws2.timingservice.example:5050/GetChronoTrackControllers")]
        public string ControllerListUrl
        {
            // There is no setter because ApplicationSettingsBase treats application-scoped
            // settings as read-only, so this value changes only when the config file is edited.
            get { return (string)this[nameof(ControllerListUrl)]; }
        }

        /// <summary>
        /// The port of the local TCP server; set in DraleLia.exe.config.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("10010")]
        public int TcpServerPort
        {
            // Main reads this once at startup to create the TcpServer, so a changed value takes
            // effect only on the next start.
            get { return (int)this[nameof(TcpServerPort)]; }
        }
    }
}
