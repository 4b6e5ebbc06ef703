/*
 * Gives each installation one lasting id. The first call, under the lock, reads the id file in the
 * shared application data folder; if the file is missing or holds only whitespace, it writes a new
 * GUID there. Later calls return the cached string. The single static instance and its lock mean
 * callers on any thread get the same value.
 */
using System;
using System.IO;

namespace DraleLia
{
    /// <summary>
    /// This installation's device id, made once and kept in the common application data folder,
    /// so it stays the same across restarts.
    /// </summary>
    public sealed class DeviceIDHelper
    {
        private const string DEVICE_ID_FILE_NAME = "device_id";
        /// <summary>
        /// Built when the type is first used, so every caller shares one cache and one lock.
        /// </summary>
        private static readonly DeviceIDHelper instance = new DeviceIDHelper();
        private readonly object syncRoot = new object();
        private string deviceId;

        public static DeviceIDHelper Instance => instance;

        public string GetDeviceId()
        {
            lock (this.syncRoot)
            {
                // Only the first successful call touches the disk; if the file access throws,
                // deviceId stays null and the next call tries again.
                if (this.deviceId == null)
                {
                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Constants.APPLICATION_FOLDER);
                    string path = Path.Combine(folder, DEVICE_ID_FILE_NAME);
                    Directory.CreateDirectory(folder);
                    // Trim drops a trailing newline or spaces, so a file holding only whitespace
                    // counts as empty and gets a new id.
                    string stored = File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
                    if (stored.Length == 0)
                    {
                        stored = Guid.NewGuid().ToString();
                        File.WriteAllText(path, stored);
                    }
                    this.deviceId = stored;
                }
                return this.deviceId;
            }
        }
    }
}
