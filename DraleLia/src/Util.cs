using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DraleLia
{
    public static class Util
    {
        /// <summary>
        /// MiniTrack reader port (gator number) to antenna id, as UdpListener numbers them.
        /// </summary>
        private static readonly Dictionary<int, int> antennaIdByGatorNumber = new Dictionary<int, int>
        {
            { 8, 1 }, { 4, 2 }, { 2, 3 }, { 1, 4 }, { 3, 5 }
        };

        /// <summary>
        /// The upper 24 bits come from the SHA-1 of the device id and the lower 40 bits are the
        /// sequence number, so the TUIDs of one device rise with its sequence number.
        /// </summary>
        public static ulong CalculateTUID(string deviceId, ulong sequenceNumber)
        {
            byte[] hash;
            using (SHA1 sha1 = SHA1.Create())
            {
                hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(deviceId ?? string.Empty));
            }
            ulong device = ((ulong)hash[0] << 16) | ((ulong)hash[1] << 8) | hash[2];
            return (device << 40) | (sequenceNumber & 0xFFFFFFFFFFUL);
        }

        /// <summary>
        /// Lowercase hex SHA-1 of the UTF-8 text.
        /// </summary>
        public static string GetSha1Hash(string text)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(text));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// Numbers outside the table pass through unchanged.
        /// </summary>
        public static int GatorNumberToAntennaId(int gatorNumber)
        {
            int antennaId;
            return antennaIdByGatorNumber.TryGetValue(gatorNumber, out antennaId) ? antennaId : gatorNumber;
        }

        public static int AntennaIdToGatorNumber(int antennaId)
        {
            foreach (KeyValuePair<int, int> pair in antennaIdByGatorNumber)
            {
                if (pair.Value == antennaId)
                {
                    return pair.Key;
                }
            }
            return antennaId;
        }
    }
}
