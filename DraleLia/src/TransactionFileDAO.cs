/*
 * Keeps timing transactions in two in-memory stores, a list of regular rows and a DataTable of
 * manual rows that also carries edit and running-time state, and mirrors both to
 * semicolon-delimited text files in the app data directory. Initialize loads the sequence number
 * and both files, then starts a writer thread that rewrites the files and the sequence number
 * whenever the dirty flag is set. Rows read from disk and rows built by the Create methods all go
 * through StringToRow, so one field layout serves both. The stores and the shared UUID index are
 * changed only under syncRoot. Upload code fetches pending rows with GetNonTransferredTransactions
 * and reports results through SetSyncStatus, and Stop ends the writer after a final flush.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using log4net;

namespace DraleLia
{
    public class TransactionFileDAO
    {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public delegate void SplashUpdater(object sender, EventArgsT<string, int> args);
        public event SplashUpdater SplashUpdate;
        /// <summary>
        /// Root folder for the transaction file, the manual file, the sequence number file and the
        /// failed-lines file.
        /// </summary>
        private string appDataDirectory;
        /// <summary>
        /// Read once in the constructor and used as the base for aliased device ids such as
        /// "&lt;deviceId&gt;-&lt;alias&gt;". CreateManualTransaction and GetNextTUID ask
        /// DeviceIDHelper again instead of using this field.
        /// </summary>
        private string deviceId;


        private const string ManualFilename = "manual_transactions.txt";
        private const string Filename = "transactions.txt";
        private const string SequenceNumberFilename = "sequence_number";
        /// <summary>
        /// Each stored line is split on this character, so a field value containing it changes the
        /// field count that StringToRow checks.
        /// </summary>
        private const Char Delimiter = ';';

        /// <summary>
        /// Schema template for regular rows only. Rows are made with its NewRow and kept in
        /// dataRows, and none of them is added to this table's Rows.
        /// </summary>
        private DataTable dataTable;
        private List<DataRow> dataRows;

        // This is set true when the program is closing down.
        private volatile bool closing;
        /// <summary>
        /// Set by every change that must reach disk. FileUpdater clears it and then rewrites all
        /// files, not just the changed rows.
        /// </summary>
        private volatile bool dirty;

        private Thread fileUpdater;
        private ManualResetEvent applicationStop;

        /// <summary>
        /// Lower bound on the writer's wait between passes. A slow write can stretch the wait
        /// beyond it.
        /// </summary>
        private const int minimumFileWriteInterval = 5000; // in ms


        // Holds rows indexed by UUID for faster modification
        private Dictionary<string, int> lookup;

        /// <summary>
        /// Last number used to build a TUID. It is restored from the sequence number file,
        /// incremented by GetNextTUID, and saved on every write pass.
        /// </summary>
        private ulong sequenceNumber;
        /// <summary>
        /// Manual rows, keyed by UUID. Besides the regular columns it has EditFlag and TimeStopped.
        /// </summary>
        private DataTable manualTable;
        /// <summary>
        /// Returns the live list, not a copy. This class reads and changes it only while holding
        /// syncRoot.
        /// </summary>
        public List<DataRow> DataRows => dataRows;
        public DataTable ManualTable => manualTable;

        // Sync object for threads
        private object syncRoot = new object();
        /// <summary>
        /// Exposed so callers can hold the same lock while they walk DataRows or ManualTable.
        /// </summary>
        public object SyncRoot => syncRoot;

        // Last added row of time data
        private DataRow lastRow;
        /// <summary>
        /// Maps each device id to a display string holding the bib and time of the latest row seen
        /// for that device.
        /// </summary>
        private Dictionary<string, string> lastRead;
        /// <summary>
        /// Set by regular row creation, by SendManualTransaction, and by a manual UploadedOk
        /// status.
        /// </summary>
        public DataRow LastRow => lastRow;
        public Dictionary<string, string> LastRead => lastRead;

        public ulong SequenceNumber => sequenceNumber;

        /// <summary>
        /// Only builds schemas and empty collections. Initialize must be called afterwards to load
        /// the files and start the writer.
        /// </summary>
        public TransactionFileDAO(string appDataDirectory)
        {
            this.appDataDirectory = appDataDirectory;
            // The schemas must exist before Initialize or any Create method calls StringToRow.
            InitializeDataTable();
            deviceId = DeviceIDHelper.Instance.GetDeviceId();
            // One index for both stores. A value is a position in dataRows for a regular UUID and
            // a position in manualTable.Rows for a manual one, so callers must say which store a
            // UUID belongs to. Dictionary.Add throws if a UUID is already present in either store.
            lookup = new Dictionary<string, int>();
            lastRead = new Dictionary<string, string>();
            // Starts unsignalled. Stop signals it to cut short the writer's wait.
            applicationStop = new ManualResetEvent(false);
        }
        /// <summary>
        /// Builds the manual schema column by column. It clones the first ten columns as the
        /// regular schema, then adds the two manual-only columns and the key.
        /// </summary>
        private void InitializeDataTable()
        {
            lock (syncRoot)
            {
                manualTable = new DataTable();
                dataRows = new List<DataRow>();

                DataColumn col = new DataColumn();
                col.DataType = typeof(int);
                col.ColumnName = "ID";
                // The auto-incremented ID records creation order. GetNonTransferredTransactions
                // sorts manual rows by it. The clone below carries it too.
                col.AutoIncrement = true;
                manualTable.Columns.Add(col);

                col = new DataColumn();
                col.DataType = typeof(string);
                col.ColumnName = "DeviceID";
                manualTable.Columns.Add(col);

                col = new DataColumn();
                col.DataType = typeof(string);
                col.ColumnName = "UUID";
                manualTable.Columns.Add(col);

                col = new DataColumn();
                col.DataType = typeof(int);
                col.ColumnName = "BibTag";
                manualTable.Columns.Add(col);

                col = new DataColumn();
                col.DataType = typeof(DateTime);
                col.ColumnName = "CrTime";
                manualTable.Columns.Add(col);

                col = new DataColumn();
                col.DataType = typeof(string);
                col.ColumnName = "TransType";
                manualTable.Columns.Add(col);

                col = new DataColumn();
                col.DataType = typeof(string);
                col.ColumnName = "TextContent";
                manualTable.Columns.Add(col);

                col = new DataColumn();
                col.DataType = typeof(int);
                col.ColumnName = "PrimaryTransferState";
                manualTable.Columns.Add(col);

                col = new DataColumn();
                col.DataType = typeof(int);
                col.ColumnName = "SecondaryTransferState";
                manualTable.Columns.Add(col);

                col = new DataColumn();
                col.DataType = typeof(ulong);
                col.ColumnName = "TUID";
                manualTable.Columns.Add(col);

                // The clone is taken before EditFlag and TimeStopped are added. That is why
                // regular lines have nine fields and manual lines eleven in StringToRow.
                dataTable = manualTable.Clone();


                col = new DataColumn();
                col.DataType = typeof(bool);
                col.ColumnName = "EditFlag";
                manualTable.Columns.Add(col);

                col = new DataColumn();
                col.DataType = typeof(int);
                col.ColumnName = "TimeStopped";
                manualTable.Columns.Add(col);

                // With UUID as primary key, Rows.Add throws on a repeated UUID. ReadFromFile
                // removes an existing row with the same UUID before adding the new one.
                manualTable.PrimaryKey = new DataColumn[] { manualTable.Columns["UUID"] };
            }
        }

        public void Initialize()
        {

            // Loaded before anything creates a transaction, so new TUIDs continue from the saved
            // number instead of restarting at 1.
            sequenceNumber = GetSequenceNumber();
            // The count is of lines in the manual file, unparseable lines included. It is 0 when
            // the file is missing or empty.
            int count = ReadFromFile(true);
            
            // With no manual lines, one blank manual row is created: bib 0, type TIM, still
            // editable.
            if (count == 0) // Create one running time transaction
            {
                CreateManualTransaction(DateTime.Now);
            }
            logger.Info("Manual transactions read from file.");
            ReadFromFile();
            logger.Info("Transactions read from file.");

            // The thread is a foreground thread, so the process does not end until Stop lets the
            // loop finish.
            fileUpdater = new Thread(FileUpdater);
            fileUpdater.Start();

            logger.Debug("DAO initialized.");

        }

        /// <summary>
        /// Sets closing before signalling. The woken loop can then do one last write if dirty is
        /// set before the while check ends it, and Join waits for that write.
        /// </summary>
        public void Stop()
        {
            closing = true;
            applicationStop.Set();
            if (fileUpdater != null && fileUpdater.IsAlive)
            {
                fileUpdater.Join();
            }
        }

        /// <summary>
        /// Writer loop. It wakes after a wait, or at once when Stop signals, and on a dirty pass
        /// writes the manual file, the regular file and the sequence number in that order.
        /// </summary>
        private void FileUpdater()
        {
            // This determines the wait time
            int waitMultiplier = 0;

            while (!closing)
            {
                // The wait is fifty times the last write's duration, but never under 5000 ms. A
                // write of 40 ms gives max(2000, 5000) = 5000 ms, and a write of 200 ms gives
                // 10000 ms. Before the first write the multiplier is 0, so the wait is 5000 ms.
                applicationStop.WaitOne(Math.Max(waitMultiplier * 50, minimumFileWriteInterval));
                if (dirty)
                {
                    // Cleared before the rows are copied, so a change made during the write sets
                    // it again and is written on the next pass.
                    dirty = false;

                    Stopwatch watch = new Stopwatch();
                    watch.Start();

                    // Get a copy of the manual transaction table
                    DataTable manualCopy = null;
                    List<DataRow> rowCopy = null;
                    // The manual table is copied under the lock so the file lines can be built
                    // from a stable snapshot.
                    lock (syncRoot)
                    {
                        manualCopy = manualTable.Copy();
                        rowCopy = new List<DataRow>(dataRows);
                    }

                    if (!Directory.Exists(appDataDirectory))
                    {
                        Directory.CreateDirectory(appDataDirectory);
                    }

                    List<string> lines = new List<string>();
                    lock (syncRoot)
                    {
                        // Write the manual transaction table
                        foreach (var item in manualCopy.Rows)
                        {
                            DataRow dataRow = item as DataRow;

                            // Eleven fields in the order StringToRow reads them back: DeviceID,
                            // UUID, TUID, CrTime, BibTag, TransType, TextContent, the two transfer
                            // states, EditFlag and TimeStopped. CrTime uses the same invariant
                            // format the parser tries first.
                            string line = $"{dataRow["DeviceID"]};" +
                              $"{dataRow["UUID"]};" +
                              $"{dataRow["TUID"]};" +
                              $"{dataRow.Field<DateTime>("CrTime").ToString("dd.MM.yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture)};" +
                              $"{dataRow["BibTag"]};" +
                              $"{dataRow["TransType"]};" +
                              $"{dataRow["TextContent"]};" +
                              $"{dataRow["PrimaryTransferState"]};" +
                              $"{dataRow["SecondaryTransferState"]};" +
                              $"{dataRow["EditFlag"]};" +
                              $"{dataRow["TimeStopped"]}";
                            lines.Add(line);
                        }
                    }
                    string path = Path.Combine(appDataDirectory, ManualFilename);
                    try
                    {
                        // File.Create truncates the file and WriteAllLines then fills it. A
                        // failure is only logged, and because dirty was already cleared, the next
                        // attempt waits for the next change.
                        File.Create(path).Close();
                        File.WriteAllLines(path, lines);
                    }
                    catch (Exception e)
                    {
                        logger.Error("Could not write to manual transaction file:", e);
                    }
                    lines.Clear();

                    lock (syncRoot)
                    {
                        // Write the regular transaction table

                        foreach (DataRow dataRow in dataRows)
                        {

                            // Nine fields, the manual layout without EditFlag and TimeStopped. The
                            // lines are built straight from dataRows while the lock is held.
                            string line = $"{dataRow["DeviceID"]};" +
                              $"{dataRow["UUID"]};" +
                              $"{dataRow["TUID"]};" +
                              $"{dataRow.Field<DateTime>("CrTime").ToString("dd.MM.yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture)};" +
                              $"{dataRow["BibTag"]};" +
                              $"{dataRow["TransType"]};" +
                              $"{dataRow["TextContent"]};" +
                              $"{dataRow["PrimaryTransferState"]};" +
                              $"{dataRow["SecondaryTransferState"]}";
                            lines.Add(line);
                        }
                    }

                    path = Path.Combine(appDataDirectory, Filename);
                    try
                    {
                        File.Create(path).Close();
                        File.WriteAllLines(path, lines);
                    }
                    catch (Exception e)
                    {
                        logger.Error("Could not write to transaction file: ", e);
                    }

                    try
                    {
                        lock (syncRoot)
                        {
                            // Saved under the lock so the value written matches the TUIDs already
                            // handed out.
                            SetSequenceNumber(sequenceNumber);
                        }

                    } catch (Exception e)
                    {
                        logger.Error("Could not write sequence number to file.", e);
                    }
                    // The duration in ms becomes the multiplier for the next wait.
                    waitMultiplier = (int)watch.ElapsedMilliseconds;
                    Console.WriteLine("File write done in {0} ms.", waitMultiplier);
                }
            }
        }

        /// <summary>
        /// Loads one file into its store. Pass manual to read the manual file into manualTable;
        /// otherwise the regular file is read into dataRows. Each parsed row is indexed in lookup,
        /// and the line count is returned.
        /// </summary>
        public int ReadFromFile(bool manual = false)
        {
            string path = Path.Combine(appDataDirectory, manual ? ManualFilename : Filename);

            if (!File.Exists(path))
            {
                return 0;
            }
            int lineCount = 0;
            List<string> failedLines = new List<string>();
            lock (syncRoot)
            {
                if (!manual)
                {
                    // Regular lines are appended in file order, so the position of a row in
                    // dataRows matches its line number.
                    string[] lines = File.ReadAllLines(path);
                    lineCount = lines.Count();

                    foreach (string line in lines)
                    {
                       
                        DataRow row = null;
                        try
                        {
                            row = StringToRow(line);
                        }
                        catch (Exception e)
                        {
                            logger.Error($"Line discarded: {line}", e);
                            // Only regular lines that fail to parse are kept for
                            // failed_transactions.txt. Manual failures are only logged.
                            failedLines.Add(line);
                        }
                        if (row != null)
                        {
                            string rowUUID = row["UUID"].ToString();

                            dataRows.Add(row);
                            // Index equals position, since the row was just appended at the end.
                            lookup.Add(rowUUID, dataRows.Count - 1);
                            // Lines are applied in order, so each device ends with the values from
                            // its last line in the file.
                            UpdateLastReadForDevice(row);
                        }
                    }
                }
            }
            lock (syncRoot)
            {
                if (manual)
                {
                    string[] lines = File.ReadAllLines(path);
                    lineCount = lines.Count();

                    foreach (string line in lines.ToArray())
                    {
                        DataRow newRow = null;
                        try
                        {
                            newRow = StringToRow(line, manual);
                        }
                        catch (Exception e)
                        {
                            logger.Error($"Line discarded: {line}", e);
                        }
                        if (newRow != null)
                        {
                            // A manual UUID already in the table, such as the blank row from
                            // Initialize or an earlier line, is replaced by the newer line.
                            var row = manualTable.AsEnumerable().Where(r => r.Field<string>("UUID") == newRow.Field<string>("UUID"));
                            try
                            {
                                if (row.Count() > 0)
                                {
                                    DataRow foundRow = row.First();
                                    manualTable.Rows.Remove(foundRow);
                                }
                                manualTable.Rows.Add(newRow);
                            }
                            catch (Exception)
                            {
                                // Ignored; the index is updated below
                            }
                            // Records the last position in manualTable.Rows as this row's index.
                            lookup.Add(newRow.Field<string>("UUID"), manualTable.Rows.Count - 1);
                        }
                    }
                }
            }

            // Write the failed lines
            if (failedLines.Count > 0)
            {
                // Written only when some regular line failed. It overwrites any earlier failed
                // file, and a write error is logged and rethrown to the caller.
                string failedPath = Path.Combine(appDataDirectory, "failed_transactions.txt");
                try
                {
                    File.WriteAllLines(failedPath, failedLines.ToArray());
                }
                catch (Exception e)
                {
                    logger.Error("Caught error when trying to write failed transactions to file.", e);
                    throw;
                }
            }
            // Counts every line read, parsed or not.
            return lineCount;
        }

        /// <summary>
        /// Parses one stored line. Fields are DeviceID, UUID, TUID, CrTime, BibTag, TransType,
        /// TextContent, PrimaryTransferState and SecondaryTransferState, followed for manual lines
        /// by EditFlag and TimeStopped. It returns a detached row from the matching schema and
        /// throws on a wrong field count or a bad value.
        /// </summary>
        private DataRow StringToRow(string line, bool manual = false)
        {
            string[] fields = line.Split(Delimiter);
            // Exactly 11 fields for manual lines and 9 for regular ones. A line with an extra ';'
            // in its content is rejected here.
            if ((manual && fields.Length != 11) || (!manual && fields.Length != 9))
            {
                throw new FormatException("Wrong number of columns on the line.");
            }
            // Parses the invariant format the rows are written in, whatever the machine's culture,
            // and falls back to a general TryParse in the current culture for other forms.
            if (!DateTime.TryParseExact(fields[3], "dd.MM.yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt))
            {
                if (!DateTime.TryParse(fields[3], out dt))
                {
                    throw new ArgumentException($"Could not parse datetime {fields[3]}");
                }
            }
            DataRow row = manual ? manualTable.NewRow() : dataTable.NewRow();
            row["DeviceID"] = fields[0];
            row["UUID"] = fields[1];
            row["TUID"] = ulong.Parse(fields[2]);
            row["CrTime"] = dt;
            // String values go into typed columns, and DataRow converts them to the column type. A
            // non-numeric bib fails here, and the caller treats that as a bad line.
            row["BibTag"] = fields[4];
            row["TransType"] = fields[5];
            row["TextContent"] = fields[6];
            row["PrimaryTransferState"] = Int32.Parse(fields[7]);
            row["SecondaryTransferState"] = Int32.Parse(fields[8]);

            if (manual)
            {
                // EditFlag comes back from the text "True" or "False" that bool.ToString wrote.
                row["EditFlag"] = fields[9];
                row["TimeStopped"] = fields[10];
            }


            return row;
        }

        /// <summary>
        /// Adds a blank editable manual TIM row with bib 0 and returns its new UUID. Time defaults
        /// to now.
        /// </summary>
        public string CreateManualTransaction(DateTime? time = null)
        {
            string uuid = Guid.NewGuid().ToString();
            string crtime = time.HasValue ? time.Value.ToString("dd.MM.yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture) : DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture);
            Transaction newTransaction = new Transaction(DeviceIDHelper.Instance.GetDeviceId(), uuid, crtime, 0, "TIM", GetNextTUID());
            // Add a manual time transaction
            int primaryTransferState = 0;
            int secondaryTransferState = 0;
            bool editFlag = true;

            // Appends transfer states 0 and 0, EditFlag true and TimeStopped 0, so the Transaction
            // string must supply the first seven of StringToRow's eleven fields.
            string newTrans = $"{newTransaction.TransactionString};" +
                $"{primaryTransferState};" +
                $"{secondaryTransferState};" +
                $"{editFlag};" +
                $"{0}";
            lock (syncRoot)
            {
                DataRow row = StringToRow(newTrans, true);

                manualTable.Rows.Add(row);
                // The index is the position of the row just added, the last in manualTable.Rows.
                lookup.Add(uuid, manualTable.Rows.Count - 1);
            }
            dirty = true;
            return uuid;
        }

        /// <summary>
        /// Marks a manual row as finished editing and records it as lastRow. First throws if the
        /// UUID is unknown.
        /// </summary>
        public void SendManualTransaction(string uuid)
        {
            lock (syncRoot)
            {
                // First throws InvalidOperationException if the UUID is unknown.
                var row = manualTable.AsEnumerable().Where(r => r.Field<string>("UUID") == uuid);
                // A row whose bib is still 0 stays editable and is left untouched.
                if (row.First().Field<int>("BibTag") == 0)
                {
                    return;
                }
                // With EditFlag false, the row can be uploaded once its TimeStopped is Stopped.
                row.First().SetField<bool>("EditFlag", false);
                lastRow = row.First();
            }
            dirty = true;
        }

        /// <summary>
        /// Adds a regular TIM row with the given device id and extra content entries. It updates
        /// lookup, lastRead and lastRow and marks the data dirty.
        /// </summary>
        public void CreateTransaction(string deviceId, string uuid, int bibTag, DateTime time, Dictionary<string, object> contentEntries = null)
        {
            if (string.IsNullOrEmpty(uuid))
            {
                throw new ArgumentNullException("UUID cannot be null or empty");
            }

            string crtime = time.ToString("dd.MM.yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture);

            Transaction newTransaction = new Transaction(deviceId, uuid, crtime, bibTag, "TIM", GetNextTUID());
            // A null dictionary adds no entries.
            foreach (var item in contentEntries == null ? new Dictionary<string, object>() : contentEntries)
            {
                newTransaction.AddContentEntry(item.Key, item.Value);
            }

            int primaryTransferState = 0;
            int secondaryTransferState = 0;

            // Two transfer states make nine fields, the regular count StringToRow expects.
            string newTrans = $"{newTransaction.TransactionString};" +
                $"{primaryTransferState};" +
                $"{secondaryTransferState}";

            lock (syncRoot)
            {
                DataRow row = StringToRow(newTrans);

                dataRows.Add(row);
                lookup.Add(uuid, dataRows.Count - 1);
                UpdateLastReadForDevice(row);
                lastRow = row;
            }
            dirty = true;
        }

        /// <summary>
        /// Adds a regular row from an external reading. Only the types TIM and SHO create a row,
        /// and any other transType leaves everything unchanged. The bib comes from startnummer, or
        /// from epc when startnummer is empty or "0".
        /// </summary>
        public void CreateTransaction(string uuid, string startnummer, DateTime time, string epc, string stationAlias = "", long usedTime = 0, bool checkDuplicate = false, string transContent = "", string transType = "TIM")
        {
            // Create a transaction based on a external clock reading
            if (string.IsNullOrEmpty(uuid))
            {
                throw new ArgumentNullException("UUID cannot be null.");
            }

            if (transType == "TIM")
            {
                if (string.IsNullOrEmpty(startnummer))
                {
                    startnummer = "0";
                }
                // With neither a bib nor an epc, nothing is created and no TUID is used.
                if (startnummer.Equals("0") && string.IsNullOrEmpty(epc))
                {
                    return;
                }

                // With an alias the device id becomes "<deviceId>-<alias>", for example
                // "D1-FINISH". Without one the plain device id is used.
                string devAlias = $"{deviceId}-{(string.IsNullOrEmpty(stationAlias) ? "" : stationAlias)}";
                // For example, startnummer "0" with epc "0042" gives tag 42. int.Parse throws on a
                // non-numeric or out-of-range value.
                int tag = startnummer.Equals("0") ? Int32.Parse(epc) : Int32.Parse(startnummer);
                Transaction newTransaction = new Transaction(string.IsNullOrEmpty(stationAlias) ? deviceId : devAlias, uuid, time.ToString("dd.MM.yyyy HH:mm:ss.fff",
                    CultureInfo.InvariantCulture), tag, "TIM", GetNextTUID());
                newTransaction.TransType = transType;
                newTransaction.AddContentEntry("STATIONALIAS", stationAlias);
                // Leading zeros are dropped from the tag id, so "000123" becomes "123". A null epc
                // is stored as "0".
                newTransaction.AddContentEntry("TAGID", epc == null ? "0" : epc.TrimStart(new Char[] { '0' }));
                if (usedTime > 0)
                {
                    newTransaction.AddContentEntry("USEDTIME", usedTime);
                }
                // transContent holds '#'-separated pairs split on the first ':'. "LAP:3#NOTE:a:b"
                // adds LAP=3 and NOTE="a:b", and parts without ':' are skipped.
                foreach (var text in (transContent ?? "").Split(new char[] { '#' }))
                {
                    string[] _txt = text.Split(new char[] { ':' }, 2);
                    if (_txt.Count() >= 2)
                        newTransaction.AddContentEntry(_txt[0], _txt[1]);
                }
                int primaryTransferState = 0;
                int secondaryTransferState = 0;


                string newTrans = $"{newTransaction.TransactionString};" +
                    $"{primaryTransferState};" +
                    $"{secondaryTransferState}";
                lock (syncRoot)
                {
                    DataRow row = StringToRow(newTrans);

                    // Check state for a duplicate event
                    if (checkDuplicate)
                    {
                        // A row counts as a duplicate only when device id, exact CrTime, type and
                        // bib all match an existing regular row. By then GetNextTUID has already
                        // advanced the sequence number.
                        string _deviceId = row.Field<string>("DeviceID");
                        DateTime _crTime = row.Field<DateTime>("CrTime");
                        string _transType = row.Field<string>("TransType");
                        int _bibTag = row.Field<int>("BibTag");
                        if (dataRows.Where(_row => _row.Field<string>("DeviceID") == _deviceId && _row.Field<DateTime>("CrTime") == _crTime && _row.Field<string>("TransType") == _transType && _row.Field<int>("BibTag") == _bibTag).Count() > 0)
                        {
                            logger.Info("Duplicate transaction ignored: " + newTrans);
                            return;
                        }
                    }

                    dataRows.Add(row);
                    lookup.Add(uuid, dataRows.Count - 1);
                    UpdateLastReadForDevice(row);
                    lastRow = row;
                }
                dirty = true;
            }
            else if (transType == "SHO")
            {
                // Create a transaction for shotgun start
                if (string.IsNullOrEmpty(startnummer))
                {
                    startnummer = "0";
                }
                if (startnummer.Equals("0") && string.IsNullOrEmpty(epc))
                {
                    return;
                }

                string devAlias = $"{deviceId}-{(string.IsNullOrEmpty(stationAlias) ? "" : stationAlias)}";
                int tag = startnummer.Equals("0") ? Int32.Parse(epc) : Int32.Parse(startnummer);
                // Same steps as the TIM branch, except that no STATIONALIAS, TAGID or USEDTIME
                // entries are added and the type is set to SHO.
                Transaction newTransaction = new Transaction(string.IsNullOrEmpty(stationAlias) ? deviceId : devAlias, uuid, time.ToString("dd.MM.yyyy HH:mm:ss.fff",
                    CultureInfo.InvariantCulture), tag, "TIM", GetNextTUID());
                newTransaction.TransType = transType;
                foreach (var text in (transContent ?? "").Split(new char[] { '#' }))
                {
                    var _txt = text.Split(new char[] { ':' }, 2);
                    if (_txt.Count() >= 2)
                        newTransaction.AddContentEntry(_txt[0], _txt[1]);
                }
                int primaryTransferState = 0;
                int secondaryTransferState = 0;


                string newTrans = $"{newTransaction.TransactionString};" +
                    $"{primaryTransferState};" +
                    $"{secondaryTransferState}";
                lock (syncRoot)
                {
                    DataRow row = StringToRow(newTrans);

                    // Check state for a duplicate event
                    if (checkDuplicate)
                    {
                        string _deviceId = row.Field<string>("DeviceID");
                        DateTime _crTime = row.Field<DateTime>("CrTime");
                        string _transType = row.Field<string>("TransType");
                        int _bibTag = row.Field<int>("BibTag");
                        if (dataRows.Where(_row => _row.Field<string>("DeviceID") == _deviceId && _row.Field<DateTime>("CrTime") == _crTime && _row.Field<string>("TransType") == _transType && _row.Field<int>("BibTag") == _bibTag).Count() > 0)
                        {
                            logger.Info("Duplicate transaction ignored: " + newTrans);
                            return;
                        }
                    }
                    dataRows.Add(row);
                    lookup.Add(uuid, dataRows.Count - 1);
                    UpdateLastReadForDevice(row);
                    lastRow = row;
                }
                dirty = true;
            }
        }

        /// <summary>
        /// Adds a DISABLE transaction whose REFTUID content entry points at another transaction's
        /// TUID. It goes to the manual table or to the regular list, depending on manual.
        /// </summary>
        public void CreateDeleteTransaction(ulong refTUID, int bibTag = 0, string stationAlias = "", bool manual = false)
        {
            // Create a deleting transaction referencing some transaction
            if (refTUID == 0)
            {
                // A TUID of 0 is rejected.
                throw new ArgumentNullException("REFTUID cannot be null.");
            }

            string uuid = Guid.NewGuid().ToString();
            Transaction newTransaction = new Transaction((string.IsNullOrEmpty(stationAlias) ? deviceId : $"{deviceId}-{stationAlias}") , uuid, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff",
                CultureInfo.InvariantCulture), bibTag, "DISABLE", GetNextTUID());
            newTransaction.AddContentEntry("REFTUID", refTUID);

            if (manual)
            {
                int primaryTransferState = 0;
                int secondaryTransferState = 0;
                bool editFlag = false;
                // Written as not editing and stopped, so the row meets the manual upload filter at
                // once.
                int timeStatus = (int)TimeStatus.Stopped;

                string newTrans = $"{newTransaction.TransactionString};" +
                    $"{primaryTransferState};" +
                    $"{secondaryTransferState};" +
                    $"{editFlag};" +
                    $"{timeStatus}";
                lock (syncRoot)
                {
                    DataRow row = StringToRow(newTrans, true);
                    manualTable.Rows.Add(row);
                    lookup.Add(uuid, manualTable.Rows.Count - 1);
                }
                dirty = true;
            }
            else
            {
                int primaryTransferState = 0;
                int secondaryTransferState = 0;


                string newTrans = $"{newTransaction.TransactionString};" +
                    $"{primaryTransferState};" +
                    $"{secondaryTransferState}";

                lock (syncRoot)
                {
                    DataRow row = StringToRow(newTrans);

                    // Unlike the other regular creators, this branch does not update lastRead or
                    // lastRow.
                    dataRows.Add(row);
                    lookup.Add(uuid, dataRows.Count - 1);
                }
            }
            dirty = true;
        }

        /// <summary>
        /// Finds a regular row by bib, device id (with alias) and time of day, and adds a regular
        /// DISABLE transaction that refers to its TUID.
        /// </summary>
        public void DeleteExternalTransaction(string startNumber, string stationAlias, string time)
        {
            // Only thing we have to search with is bibtag and station alias and time of the transaction stored in the database.
            // This assumes that there is one transaction per bibtag, which is usually the case.
            DateTime dt = DateTime.Parse(time, CultureInfo.InvariantCulture);
            IEnumerable<DataRow> rows = null;

            lock (syncRoot)
            {
                // Only hour, minute, second and millisecond are compared, so rows on different
                // days at the same clock time all match, and First picks the earliest in list
                // order.
                rows = dataRows.Where(row =>
                row.Field<DateTime>("CrTime").Hour == dt.Hour &&
                row.Field<DateTime>("CrTime").Minute == dt.Minute &&
                row.Field<DateTime>("CrTime").Second == dt.Second &&
                row.Field<DateTime>("CrTime").Millisecond == dt.Millisecond &&
                row.Field<int>("BibTag") == int.Parse(startNumber) &&
                row.Field<string>("DeviceID") == (string.IsNullOrEmpty(stationAlias) ? deviceId : $"{deviceId}-{stationAlias}")).ToList();
            }

            // First throws InvalidOperationException when no row matches.
            ulong refTUID = rows.First().Field<ulong>("TUID");
            // The referenced bib is negated, so bib 42 gives -42 on the DISABLE row.
            int bibTag = rows.First().Field<int>("BibTag") * -1;

            CreateDeleteTransaction(refTUID, bibTag, stationAlias);
        }

        /// <summary>
        /// Removes the manual row with the given TUID, if one exists, and then renumbers the index
        /// for the rows left.
        /// </summary>
        public void DeleteManualTransaction(ulong tuid)
        {
            lock (syncRoot)
            {
                // There should only be one per tuid
                var row = manualTable.AsEnumerable().Where(r => r.Field<ulong>("TUID") == tuid);
                if (row.Count() == 0)
                {
                    return;
                }
                // Single throws if more than one row carries this TUID.
                string uuid = row.Single().Field<string>("UUID");
                // A row that has never been accepted is removed from Rows outright by Delete, so
                // the rows after it shift down by one.
                row.Single().Delete();
                // Update index
                lookup.Remove(uuid);
                // Each remaining manual UUID is set to its new position. Without this, later
                // lookups would read the wrong row or run past the end.
                for (int i = 0; i < manualTable.Rows.Count; i++)
                {
                    DataRow dataRow = manualTable.Rows[i];
                    lookup[dataRow.Field<string>("UUID")] = i;
                }
            }
        }

        /// <summary>
        /// Builds up to maxCount Transactions whose state column for the given service is
        /// ReadyForUpload or Retry. For manual rows, Failed is included when
        /// includePreviouslyFailed is set.
        /// </summary>
        public TransactionCollection GetNonTransferredTransactions(StorageType storageType, bool includePreviouslyFailed, bool manual, int maxCount = 50)
        {
            string column;
            TransactionCollection result = new TransactionCollection();
            IEnumerable<DataRow> rows = null;

            if (manual)
            {
                column = storageType == StorageType.SecondaryService ? "SecondaryTransferState" : "PrimaryTransferState";
                lock (syncRoot)
                {
                    // Get rows with no transfer or with the specific
                    // transfer state on maximum
                    rows = manualTable.AsEnumerable().Where(row =>
                    row.Field<int>(column) == (int)SyncStatus.ReadyForUpload ||
                    row.Field<int>(column) == (int)SyncStatus.Retry ||
                    (includePreviouslyFailed && row.Field<int>(column) == (int)SyncStatus.Failed));
                    // Take is applied after the EditFlag and TimeStopped filter, so rows still being
                    // edited or timed do not hold back finished rows behind them.
                    rows = rows.OrderBy(r => r.Field<int>("ID"));
                    // Only rows that are no longer being edited and whose time is Stopped can be
                    // sent.
                    rows = rows.Where(row =>
                    row.Field<bool>("EditFlag") == false &&
                    row.Field<int>("TimeStopped") == (int)TimeStatus.Stopped);
                    // The query is lazy and runs in the lock block below, not here.
                    rows = rows.Take(maxCount);
                }

            }
            else
            {
                lock (syncRoot)
                {
                    string columnKey = storageType == StorageType.PrimaryService ? "PrimaryTransferState" : "SecondaryTransferState";
                    // Rows marked Failed are never retried from the regular list.
                    // includePreviouslyFailed is honoured only for manual rows.
                    rows = dataRows.Where(r => r.Field<int>(columnKey) == (int)SyncStatus.ReadyForUpload || r.Field<int>(columnKey) == (int)SyncStatus.Retry);
                    // Regular rows come in list order, which is file order followed by creation
                    // order.
                    rows = rows.Take(maxCount);
                }
            }

            // Enumerating the lazy query reads the live store, so it must run under the lock.
            lock (syncRoot)
            {
                foreach (var item in rows)
                {
                    DateTime dt = (DateTime)item["CrTime"];
                    string crTime = dt.ToString("dd.MM.yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture);
                    Transaction transaction = new Transaction(item.Field<string>("DeviceID"), item.Field<string>("UUID"), crTime,
                        item["BibTag"].ToString() == "NULL" ? 0 : item.Field<int>("BibTag"), item.Field<string>("TransType"), item.Field<ulong>("TUID"));

                    transaction.TextContent = item.Field<string>("TextContent");
                    result.add(transaction);
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the status to each UUID in the collection. Every UUID must be in the store
        /// chosen by manual.
        /// </summary>
        public void SetSyncStatus(StorageType storageType, TransactionCollection transactions, SyncStatus newStatus, bool manual = false)
        {
            foreach (var item in transactions.getUUIDList())
            {
                SetSyncStatus(storageType, item, newStatus, manual);
            }
        }

        /// <summary>
        /// Sets one service's transfer state for a row and marks the data dirty only when the value
        /// changes.
        /// </summary>
        public void SetSyncStatus(StorageType storageType, string uuid, SyncStatus newStatus, bool manual = false)
        {
            lock (syncRoot)
            {
                // The index is read against the store named by manual, so passing the wrong flag
                // reads another row. An unknown UUID throws KeyNotFoundException.
                DataRow row = manual ? manualTable.Rows[lookup[uuid]] : dataRows[lookup[uuid]];
                bool different = (storageType == StorageType.SecondaryService) ?
                    row.Field<int>("SecondaryTransferState") != (int)newStatus :
                    row.Field<int>("PrimaryTransferState") != (int)newStatus;
                if (different)
                {
                    if (storageType == StorageType.PrimaryService)
                    {
                        row["PrimaryTransferState"] = (int)newStatus;
                    }
                    else if (storageType == StorageType.SecondaryService)
                    {
                        row["SecondaryTransferState"] = (int)newStatus;
                    }
                    dirty = true;
                }

                // Save the last row for getting state for controlling a racer
                if (newStatus == SyncStatus.UploadedOk && manual)
                {
                    // A manual UploadedOk becomes lastRow even when the state was already
                    // UploadedOk.
                    lastRow = row;
                }
            }

        }

        /// <summary>
        /// Sets one manual column and marks the data dirty only if the new value differs.
        /// </summary>
        public void SetManualField<T>(string uuid, string columnKey, T value)
        {
            lock (syncRoot)
            {
                // The index is read under the lock, so a concurrent DeleteManualTransaction cannot
                // reorder the rows between the read and the update.
                int index = lookup[uuid];
                // T must match the column's type, or Field<T> throws.
                if (!(manualTable.Rows[index].Field<T>(columnKey)).Equals(value))
                {
                    manualTable.Rows[index].SetField<T>(columnKey, value);
                    dirty = true;
                }
            }
        }

        /// <summary>
        /// Moves CrTime of every running manual TIM row to now. It does not set dirty, so these
        /// times reach disk only with a write triggered by another change.
        /// </summary>
        public void UpdateRunningTime()
        {
            if (manualTable == null)
            {
                return;
            }
            lock (syncRoot)
            {
                foreach (var item in manualTable.AsEnumerable().Where(row => row.Field<int>("TimeStopped") == (int)TimeStatus.Running
                    && row.Field<string>("TransType") == "TIM"))
                {
                    item.SetField<DateTime>("CrTime", DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Switches a manual row between Running and StoppedTemporarily. Any other status,
        /// including Stopped, is left as it is.
        /// </summary>
        public void ToggleRunningTimeUpdate(string uuid)
        {
            lock (syncRoot)
            {
                int index = lookup[uuid];
                TimeStatus status = (TimeStatus)manualTable.Rows[index].Field<int>("TimeStopped");
                if (status == TimeStatus.Running)
                {
                    manualTable.Rows[index].SetField<int>("TimeStopped", (int)TimeStatus.StoppedTemporarily);
                }
                else if (status == TimeStatus.StoppedTemporarily)
                {
                    manualTable.Rows[index].SetField<int>("TimeStopped", (int)TimeStatus.Running);
                    // On resume the time restarts from now instead of keeping the paused value.
                    manualTable.Rows[index].SetField<DateTime>("CrTime", DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Reports whether a manual DISABLE row refers to the given manual row. It finds one by
        /// searching content for the text "REFTUID:&lt;tuid&gt;". It returns false for an unknown
        /// UUID.
        /// </summary>
        public bool HasDeleteTransaction(string uuid)
        {
            var row = manualTable.AsEnumerable().Where(r => r.Field<string>("UUID") == uuid);
            if (row.Count() == 0)
            {
                return false;
            }
            ulong tuid = row.First().Field<ulong>("TUID");
            // Search within the trans content
            row = manualTable.AsEnumerable().Where(r => r.Field<string>("TransType") == "DISABLE" &&
            r.Field<string>("TextContent").Contains($"REFTUID:{tuid}"));

            return (row.Count() > 0);
        }

        /// <summary>
        /// Adds a blank running manual row when there is no TIM row with bib 0 or no running TIM
        /// row. For example, a single running row with bib 42 triggers a new row.
        /// </summary>
        public void AddTransactionIfNeeded()
        {
            IEnumerable<DataRow> overwritableRows = null;
            IEnumerable<DataRow> stoppableRows = null;

            lock (syncRoot)
            {
                overwritableRows = manualTable.AsEnumerable().Where(row => row.Field<int>("BibTag") == 0 && row.Field<string>("TransType") == "TIM").ToList();
                stoppableRows = manualTable.AsEnumerable().Where(row => row.Field<int>("TimeStopped") == (int)TimeStatus.Running && row.Field<string>("TransType") == "TIM").ToList();
            }
            // The rows were collected under the lock; only their counts are read here.
            if (overwritableRows.Count() == 0 || stoppableRows.Count() == 0)
            {
                CreateManualTransaction(DateTime.Now);
            }
        }
        /// <summary>
        /// Counts manual rows only, regular rows are not included.
        /// </summary>
        public int GetTransactionCountForBibtag(int bibTag)
        {
            lock (syncRoot)
            {
                return manualTable.AsEnumerable().Where(row => row.Field<int>("BibTag") == bibTag).Count();

            }
        }

        /// <summary>
        /// A manual file counts only with more than one line, so a lone line such as the blank row
        /// from Initialize does not. The regular file counts once it is non-empty. Errors are
        /// logged and rethrown.
        /// </summary>
        public bool HasTransactionsOnFile()
        {
            try
            {
                string path = Path.Combine(appDataDirectory, ManualFilename);
                if (File.Exists(path) && File.ReadAllLines(path).Length > 1)
                {
                    return true;
                }
                path = Path.Combine(appDataDirectory, Filename);
                if (File.Exists(path) && new FileInfo(path).Length > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                logger.Error("Caught error when getting file content.", e);
                throw;
            }
        }
        /// <summary>
        /// Truncates both transaction files but leaves the in-memory stores and the sequence number
        /// file. The next dirty pass writes the stores back out.
        /// </summary>
        public void DeleteTransactionFiles()
        {
            try
            {
                File.Create(Path.Combine(appDataDirectory, ManualFilename)).Close();
                File.Create(Path.Combine(appDataDirectory, Filename)).Close();
                logger.Info("Deleted all transactions stored on file.");
            }
            catch (Exception e)
            {
                logger.Error("Caught error when deleting file content.", e);
                throw;
            }
        }

        /// <summary>
        /// Skips rows without a device id. Each call replaces the previous entry for that device.
        /// </summary>
        private void UpdateLastReadForDevice(DataRow row)
        {
            string devID = row["DeviceID"] as string;
            if (string.IsNullOrEmpty(devID))
            {
                return;
            }
            // Bib, two spaces, then the time to hundredths. Bib 42 at 14:07:09.123 gives "42
            // 14:07:09.12".
            lastRead[devID] = $"{row["BibTag"]}  {row["CrTime"]:HH:mm:ss.ff}";
        }

        /// <summary>
        /// Returns 0 for a missing or empty file. Otherwise the first line is parsed, and parsing
        /// throws on non-numeric text.
        /// </summary>
        private ulong GetSequenceNumber()
        {
            string path = Path.Combine(appDataDirectory, SequenceNumberFilename);

            if (!File.Exists(path))
            {
                return 0;
            }

            string[] lines = File.ReadAllLines(path);

            if (lines.Length == 0)
            {
                return 0;
            }

            return UInt64.Parse(lines[0]);
        }

        /// <summary>
        /// Truncates the file and writes the number as a single line.
        /// </summary>
        private void SetSequenceNumber(ulong sequenceNumber)
        {
            string path = Path.Combine(appDataDirectory, SequenceNumberFilename);
            File.Create(path).Close();
            File.WriteAllLines(path, new string[] { sequenceNumber.ToString() });
        }

        /// <summary>
        /// Advances the counter under the lock, so concurrent callers never share a number. The
        /// first TUID after an empty start uses 1.
        /// </summary>
        private ulong GetNextTUID()
        {
            lock (syncRoot)
            {
                sequenceNumber++;
                return Util.CalculateTUID(DeviceIDHelper.Instance.GetDeviceId(), sequenceNumber);
            }
        }
    }
}
