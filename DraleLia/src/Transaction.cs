using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DraleLia
{
    /// <summary>
    /// One timing record as it is stored and uploaded. Content holds KEY:value entries; as text
    /// they are joined by '#', for example "STATIONALIAS:C1#TAGID:12".
    /// </summary>
    public class Transaction
    {
        public Transaction(string deviceId, string uuid, string crTime, int bibTag, string transType, ulong tuid)
        {
            this.DeviceID = deviceId;
            this.UUID = uuid;
            this.CrTime = crTime;
            this.BibTag = bibTag;
            this.TransType = transType;
            this.TUID = tuid;
            this.Content = new Dictionary<string, object>();
        }

        public string DeviceID { get; private set; }

        public string UUID { get; private set; }

        public ulong TUID { get; private set; }

        /// <summary>
        /// The creation time as text, "dd.MM.yyyy HH:mm:ss.fff".
        /// </summary>
        public string CrTime { get; private set; }

        public int BibTag { get; private set; }

        public string TransType { get; set; }

        public Dictionary<string, object> Content { get; private set; }

        /// <summary>
        /// A later entry with the same key replaces the earlier one.
        /// </summary>
        public void AddContentEntry(string key, object value)
        {
            this.Content[key] = value;
        }

        public T GetContentEntry<T>(string key)
        {
            return (T)Convert.ChangeType(this.Content[key], typeof(T), CultureInfo.InvariantCulture);
        }

        public string GetContentString()
        {
            return string.Join("#", this.Content.Select(entry => entry.Key + ":" + Convert.ToString(entry.Value, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Setting it refills Content from the text: each '#' piece is split at its first ':',
        /// keys with an empty value are kept and pieces without ':' are skipped.
        /// </summary>
        public string TextContent
        {
            get
            {
                return this.GetContentString();
            }
            set
            {
                this.Content.Clear();
                foreach (string piece in (value ?? string.Empty).Split('#'))
                {
                    string[] entry = piece.Split(new char[] { ':' }, 2);
                    if (entry.Length == 2)
                    {
                        this.Content[entry[0]] = entry[1];
                    }
                }
            }
        }

        /// <summary>
        /// The first seven fields of a stored line, in the order StringToRow reads them.
        /// </summary>
        public string TransactionString
        {
            get
            {
                return $"{this.DeviceID};{this.UUID};{this.TUID};{this.CrTime};{this.BibTag};{this.TransType};{this.TextContent}";
            }
        }
    }

    public class TransactionCollection
    {
        private readonly List<Transaction> transactions = new List<Transaction>();

        public void add(Transaction transaction)
        {
            this.transactions.Add(transaction);
        }

        public List<Transaction> getTransactions()
        {
            return this.transactions;
        }

        public List<string> getUUIDList()
        {
            return this.transactions.Select(transaction => transaction.UUID).ToList();
        }
    }
}
