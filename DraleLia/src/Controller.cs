/*
 * Turns timing reads from three kinds of source into stored transactions and keeps a per-device
 * summary of them. MiniTrack UDP events are queued by the listener callback and drained in batches
 * by a background thread. Korenix and external clocks raise Pass and Shooting events. External
 * clocks are fed bytes from serial ports or from one TCP reader task per network clock. All of
 * these end in TransactionFileDAO.CreateTransaction or DeleteExternalTransaction. The instance
 * must be constructed, then Init must be called, before StartMiniTrackListen or
 * StartExternalClockReader. ExternalClocks maps each open port or TCP client to the clock that
 * parses its bytes, and the Emit spooling and Sportel time-setting methods walk it to write
 * commands back to the devices.
 */
namespace DraleLia
{
    using DraleLia.Clocks;
    using DraleLia.Korenix;
    using DraleLia.Objects;
    using log4net;
    using Quick.MiniTrack;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    public class Controller
    {
        /// <summary>
        /// Public shutdown flag, set by Stop. Every TCP reader task polls it in both of its loops,
        /// so a task ends only after its current blocking read returns or times out.
        /// </summary>
        public bool Exiting;
        /// <summary>
        /// Static, so it is shared by every Controller instance. It serialises appends to the
        /// external clock log files from serial event threads, TCP tasks and the time-setting
        /// methods.
        /// </summary>
        private static object filelock = new object();
        private string appDataDirectory;
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private bool listening;
        private UdpListener miniTrackListener;
        private Updater updater;
        private DataTable summaryTable;
        public long timediff;

        /// <summary>
        /// Filled by the UDP listener callback and drained by MiniTrackQueueWork on its own thread,
        /// so the listener never waits on transaction storage.
        /// </summary>
        private ConcurrentQueue<MiniTrackTimedEvent> miniTrackQueue = new ConcurrentQueue<MiniTrackTimedEvent>();
        private Thread miniTrackQueueWorker;
        /// <summary>
        /// Set by Stop so that the worker's 10 ms wait ends at once instead of running out.
        /// </summary>
        private ManualResetEvent stop = new ManualResetEvent(false);
        /// <summary>
        /// Volatile because Stop writes it on one thread and the queue worker reads it on another.
        /// </summary>
        private volatile bool running = true;
        private DateTime lastUpdate = DateTime.Now;

        private KorenixReader korenixReader;
        /// <summary>
        /// One status for all external clocks: whichever serial event or TCP task wrote last
        /// decides the value shown.
        /// </summary>
        private SerialPortStatus externalClockStatus;

        /// <summary>
        /// Holds the Name of the last clock configured by StartExternalClockReader; with several
        /// clocks, only the last one is reported.
        /// </summary>
        private string activeClockName = string.Empty;

        //Event Handlers
        public event EventHandler DataReceived;

        /// <summary>
        /// Written by the queue worker thread and by AddPass, and read through MostRecentTagId.
        /// </summary>
        private string mostRecentTagId;

        // ExternalClocks, message and rawMessage are used by the network reader tasks and the
        // serial ports' events on their own threads while the window spools or sets time, so they
        // are concurrent dictionaries.
        public ConcurrentDictionary<object, IClock> ExternalClocks = new ConcurrentDictionary<object, IClock>();
        /// <summary>
        /// Reverse of ExternalClocks: it is keyed by clock and gives the serial port that the clock
        /// was set up with.
        /// </summary>
        private Dictionary<object, SerialPort> serialPorts = new Dictionary<object, SerialPort>();
        private ConcurrentDictionary<object, string> message = new ConcurrentDictionary<object, string>();
        private ConcurrentDictionary<object, List<byte>> rawMessage = new ConcurrentDictionary<object, List<byte>>();

        /// <summary>
        /// Keyed by antenna id and holds the time of the last AddPass for it. External clock passes
        /// use -1, so they all share one entry.
        /// </summary>
        private ConcurrentDictionary<int, DateTime> antennaReadingStatus = new ConcurrentDictionary<int, DateTime>();

        /// <summary>
        /// Column order matters here: UpdateSummary adds rows as a positional array in exactly this
        /// order (DeviceID, SerialNumber, LastRead, ReadCount, UniqueCount, DbCount, WsCount).
        /// </summary>
        public Controller(string appDataDirectory)
        {
            this.appDataDirectory = appDataDirectory;

            this.TotalRead = 0;
            this.TotalSyncPrimary = 0;
            this.TotalSyncSecondary = 0;
            this.summaryTable = new DataTable("TransactionSummary");
            this.TransactionFileDAO = new TransactionFileDAO(this.appDataDirectory);

            DataColumn column = new DataColumn();
            column.DataType = typeof(string);
            column.ColumnName = "DeviceID";
            this.summaryTable.Columns.Add(column);

            column = new DataColumn();
            column.DataType = typeof(string);
            column.ColumnName = "SerialNumber";
            this.summaryTable.Columns.Add(column);

            column = new DataColumn();
            column.DataType = typeof(string);
            column.ColumnName = "LastRead";
            this.summaryTable.Columns.Add(column);

            column = new DataColumn();
            column.DataType = typeof(int);
            column.ColumnName = "ReadCount";
            this.summaryTable.Columns.Add(column);

            column = new DataColumn();
            column.DataType = typeof(int);
            column.ColumnName = "UniqueCount";
            this.summaryTable.Columns.Add(column);

            column = new DataColumn();
            column.DataType = typeof(int);
            column.ColumnName = "DbCount";
            this.summaryTable.Columns.Add(column);

            column = new DataColumn();
            column.DataType = typeof(int);
            column.ColumnName = "WsCount";
            this.summaryTable.Columns.Add(column);
        }

        public Updater Updater
        {
            get
            {
                return this.updater;
            }
        }

        /// <summary>
        /// Returns null while no TransactionFileDAO is set, so callers must allow for a missing
        /// table.
        /// </summary>
        public DataTable ManualTable
        {
            get
            {
                if (this.TransactionFileDAO == null)
                {
                    return null;
                }

                return this.TransactionFileDAO.ManualTable;
            }
        }

        public DataTable SummaryTable
        {
            get
            {
                return this.summaryTable;
            }
        }

        public TransactionFileDAO TransactionFileDAO { get; set; }

        public int TotalRead { get; private set; }

        public int TotalSyncPrimary { get; private set; }

        public int TotalSyncSecondary { get; private set; }

        public SerialPortStatus ExternalClockStatus
        {
            get
            {
                return this.externalClockStatus;
            }
        }

        public string ClockName
        {
            get
            {
                return this.activeClockName;
            }
        }

        /// <summary>
        /// Call once after construction. It creates the MiniTrack listener that
        /// StartMiniTrackListen and the settings handler use, starts the queue worker and the
        /// Korenix reader, and registers a default Emit clock.
        /// </summary>
        public void Init()
        {
            // Connect for settings change events since we need to know when listening for udp should be activated or deactivated
            Settings.Default.PropertyChanged += new PropertyChangedEventHandler(this.Default_PropertyChanged);
            Settings.Default.SettingsSaving += new SettingsSavingEventHandler(this.Default_SettingsSaving);
            IClock clock;
            SerialPort serialPort;
            // Initialize the updater
            try
            {
                // A failure here is logged and not rethrown, so Updater stays null and the rest of
                // Init still runs.
                this.updater = new Updater(appDataDirectory, TransactionFileDAO);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            // Initialize minitrack listener
            this.miniTrackListener = new UdpListener(Settings.Default.UdpPortNumber);
            this.miniTrackListener.OnTimedEventReceived += new UdpListener.TimedEventReceived(this.miniTrackListener_OnTimedEventReceived);
            this.miniTrackListener.OnTimedEventFormatError += new UdpListener.TimedEventFormatError(this.miniTrackListener_OnTimedEventFormatError);
            this.miniTrackListener.ConnectionStateChanged += new UdpListener.ConnectionState(this.miniTrackListener_ConnectionStateChanged);
            // The listener is only created, not started. StartMiniTrackListen or a later
            // UdpEnabled change starts it.
            this.listening = false;

            //Create MiniTrack Queue Worker thread
            this.miniTrackQueueWorker = new Thread(MiniTrackQueueWork);
            this.miniTrackQueueWorker.IsBackground = true;
            this.miniTrackQueueWorker.Start();

            this.korenixReader = new KorenixReader(); //Always run
            this.korenixReader.Pass += this.ExternalClock_Pass;
            this.korenixReader.Shooting += this.newShooting;

            this.korenixReader.Start();

            // Registers an Emit clock with a new, unopened SerialPort in both maps.
            // SpoolEmitClocks checks IsOpen, so it skips this entry while the port stays closed.
            clock = ClockFactory.GetClock(ClockType.Emit, true);
            clock.Pass += this.ExternalClock_Pass;
            clock.Shooting += this.newShooting;
            serialPort = new SerialPort();
            this.serialPorts.Add(clock, serialPort);
            this.ExternalClocks.TryAdd(serialPort, clock);

            logger.Debug("Controller initialized...");
        }

        /// <summary>
        /// Signals every worker and waits only for the MiniTrack thread. TCP tasks are not awaited;
        /// they stop once they next check Exiting.
        /// </summary>
        public void Stop()
        {
            this.Exiting = true;
            this.running = false;
            stop.Set();
            if (this.miniTrackQueueWorker != null && this.miniTrackQueueWorker.IsAlive)
            {
                this.miniTrackQueueWorker.Join();
            }
        }

        /// <summary>
        /// Background loop. Each pass handles at most 50 queued events, then waits 10 ms or until
        /// stop is set, so a large backlog is spread over passes rather than held in one loop.
        /// </summary>
        private void MiniTrackQueueWork()
        {
            while (this.running)
            {
                // The count is taken before dequeuing, so events that arrive during a pass wait
                // for the next pass. While the controller registry is not initialized, nothing is
                // dequeued and events keep piling up.
                int c = miniTrackQueue.Count;
                int i = 0;
                MiniTrackTimedEvent timedEvent = null;
                while (running && ChronoTrackControllerRegistry.Instance.Initialized && i < Math.Min(c, 50) && miniTrackQueue.TryDequeue(out timedEvent))
                {
                    if (timedEvent != null)
                    {
                        try
                        {
                            // Updated before conversion, so a tag counts as most recent even if
                            // its transaction later fails.
                            this.mostRecentTagId = timedEvent.Tag.ToString();
                            Dictionary<string, object> props = new Dictionary<string, object>();

                            string prefix = string.Empty;
                            switch (timedEvent.Type)
                            {
                                case EventType.Gpio:
                                    prefix = "K";
                                    break;
                                case EventType.Immediate:
                                    prefix = "I";
                                    break;
                                case EventType.Active:
                                    prefix = "R";
                                    break;
                            }

                            // The MAC address must parse as hexadecimal. If not, this throws, and
                            // the catch below logs the event and drops it.
                            int controllerId = int.Parse(timedEvent.MacAddress, System.Globalization.NumberStyles.HexNumber);
                            props.Add("ANTENNAID", Util.GatorNumberToAntennaId(timedEvent.GatorNumber));
                            // MAC addresses not in the registry get an empty station alias rather
                            // than failing.
                            string stationAlias = ChronoTrackControllerRegistry.Instance.Controllers.ContainsKey(timedEvent.MacAddress) ? ChronoTrackControllerRegistry.Instance.Controllers[timedEvent.MacAddress].Serial : string.Empty;
                            props.Add("STATIONALIAS", stationAlias);
                            props.Add("PREFIX", prefix);

                            TransactionFileDAO.CreateTransaction(timedEvent.MacAddress, Guid.NewGuid().ToString(), timedEvent.Tag, timedEvent.Time, props);
                        }
                        catch (Exception ex)
                        {
                            logger.Error("Caught error trying to convert MiniTrack Timed Event to transaction.", ex);
                        }

                        // Only non-null events count toward the 50-event batch limit.
                        i++;
                    }
                }

                stop.WaitOne(10);
            }
        }

        /// <summary>
        /// Does nothing while UdpEnabled is off. The listener can still be started later by
        /// Default_PropertyChanged when that setting turns on.
        /// </summary>
        public void StartMiniTrackListen()
        {
            if (Settings.Default.UdpEnabled)
            {
                this.miniTrackListener.Start();
                this.listening = true;
                logger.Info("MiniTrack listener started...");
            }
        }

        /// <summary>
        /// Rebuilds the per-device counts from a snapshot of the transaction rows and updates or
        /// adds one summary row per DeviceID, then stores the grand totals.
        /// </summary>
        public void UpdateSummary()
        {
            IEnumerable<DataRow> rows = null;
            Dictionary<string, string> lastReadQuickCopy = null;
            // The rows and the last-read map are copied under the DAO's lock, so the slower LINQ
            // counting below runs on stable copies without holding the lock.
            lock (this.TransactionFileDAO.SyncRoot)
            {
                rows = new List<DataRow>(this.TransactionFileDAO.DataRows);
                lastReadQuickCopy = new Dictionary<string, string>(this.TransactionFileDAO.LastRead);
            }

            var distinctIds = rows.Select(row => row.Field<string>("DeviceID")).Distinct();
            int totalRead = 0;
            int totalSyncPrimary = 0;
            int totalSyncSecondary = 0;

            totalRead = rows.Count();
            foreach (string deviceId in distinctIds)
            {
                string serialNumber = ChronoTrackControllerRegistry.Instance.Controllers.ContainsKey(deviceId) ? ChronoTrackControllerRegistry.Instance.Controllers[deviceId].Serial : string.Empty;
                var deviceRows = rows.Where(row => row.Field<string>("DeviceID") == deviceId);
                // UniqueCount counts distinct BibTag values. For example, a device with three rows
                // tagged 5, 5 and 7 gets ReadCount 3 and UniqueCount 2.
                int uniqueBibCount = deviceRows.Select(row => row.Field<int>("BibTag")).Distinct().Count();
                // DbCount and WsCount count rows whose primary or secondary transfer state is
                // UploadedOk. The same rows also feed TotalSyncPrimary and TotalSyncSecondary.
                var deviceSyncPrimaryRows = deviceRows.Where(row => row.Field<int>("PrimaryTransferState") == (int)SyncStatus.UploadedOk);
                var deviceSyncSecondaryRows = deviceRows.Where(row => row.Field<int>("SecondaryTransferState") == (int)SyncStatus.UploadedOk);
                totalSyncPrimary += deviceSyncPrimaryRows.Count();
                totalSyncSecondary += deviceSyncSecondaryRows.Count();

                string lastRead = lastReadQuickCopy.ContainsKey(deviceId) ? lastReadQuickCopy[deviceId] : string.Empty;
                // DeviceID is quoted into a DataTable filter expression, for example
                // DeviceID='ABC', to find the device's existing summary row.
                string select = string.Format("{0}='{1}'", "DeviceID", deviceId);
                DataRow[] dataRows = this.summaryTable.Select(select);
                // An existing row gets its counts and LastRead refreshed, but SerialNumber is only
                // written when the row is first added.
                if (dataRows.Count() > 0)
                {
                    // Update
                    DataRow dr = dataRows.First();
                    dr.SetField<string>("LastRead", lastRead);
                    dr.SetField<int>("ReadCount", deviceRows.Count());
                    dr.SetField<int>("UniqueCount", uniqueBibCount);
                    dr.SetField<int>("DbCount", deviceSyncPrimaryRows.Count());
                    dr.SetField<int>("WsCount", deviceSyncSecondaryRows.Count());
                }
                else
                {
                    // Add
                    this.summaryTable.Rows.Add(new object[] { deviceId, serialNumber, lastRead, deviceRows.Count(), uniqueBibCount, deviceSyncPrimaryRows.Count(), deviceSyncSecondaryRows.Count() });
                }
            }

            // Totals are assigned only after the loop, so readers never see partly summed values.
            this.TotalRead = totalRead;
            this.TotalSyncPrimary = totalSyncPrimary;
            this.TotalSyncSecondary = totalSyncSecondary;
        }

        /// <summary>
        /// Every settings save restarts the Korenix reader, whichever setting changed.
        /// </summary>
        private void Default_SettingsSaving(object sender, CancelEventArgs e)
        {
            this.korenixReader.Start();
        }

        /// <summary>
        /// Starts or stops the UDP listener when UdpEnabled changes. It ignores the change until
        /// Init has created the listener.
        /// </summary>
        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.miniTrackListener == null)
            {
                return;
            }

            if (e.PropertyName == "UdpEnabled" && !Settings.Default.UdpEnabled)
            {
                // Shutdown listener
                this.miniTrackListener.Stop();
                this.listening = false;
            }
            else if (e.PropertyName == "UdpEnabled" && Settings.Default.UdpEnabled && !this.listening)
            {
                // Start listener
                this.miniTrackListener.Start();
                this.listening = true;
            }
        }

        private void miniTrackListener_ConnectionStateChanged(bool connected)
        {
            logger.Info(string.Format("MiniTrack listener status: {0}", connected ? "OK" : "Not OK"));
        }

        /// <summary>
        /// Runs on the listener's thread. It only adjusts the event and queues it; all transaction
        /// work happens on the worker thread.
        /// </summary>
        private void miniTrackListener_OnTimedEventReceived(MiniTrackTimedEvent timedEvent)
        {
            if (timedEvent.Type == EventType.Active && ChronoTrackControllerRegistry.Instance.Initialized)
            {
                ChronoTrackController ctc;
                if (ChronoTrackControllerRegistry.Instance.Controllers.TryGetValue(timedEvent.MacAddress, out ctc))
                {
                    if (ctc.ActiveOffset != null)
                    {
                        // Active reads from a registered controller with a non-null ActiveOffset
                        // have that offset added to the tag, so the stored transaction carries the
                        // adjusted tag.
                        timedEvent.Tag = timedEvent.Tag + ctc.ActiveOffset ?? 0;
                    }
                }
            }

            this.miniTrackQueue.Enqueue(timedEvent);
        }

        private void miniTrackListener_OnTimedEventFormatError(string message)
        {
            logger.Error("MiniTrack timed event format error: " + message);
        }

        /// <summary>
        /// Detaches the pass handlers from every registered clock, then closes each clock's serial
        /// port with a 250 ms pause after closing and marks the status ClosedOrError.
        /// </summary>
        private void StopSerialPortReader()
        {
            foreach (IClock clock in ExternalClocks.Values)
            {
                if (clock != null)
                {
                    clock.Pass -= this.ExternalClock_Pass;
                    clock.Shooting -= this.newShooting;
                }

                SerialPort serialPort = serialPorts[clock];
                if (serialPort != null)
                {
                    serialPort.DataReceived -= this.serialPort_DataReceived;
                    serialPort.ErrorReceived -= this.serialPort_ErrorReceived;
                    if (serialPort.IsOpen)
                    {
                        serialPort.Close();
                        Thread.Sleep(250);
                    }

                    this.externalClockStatus = SerialPortStatus.ClosedOrError;
                }

                serialPort = null;
            }
        }

        /// <summary>
        /// Sets up every configured serial clock, then starts one background TCP reader task for
        /// each network clock. Any setting error throws and ends setup partway, so clocks that were
        /// already set up stay active.
        /// </summary>
        public void StartExternalClockReader(List<ClockSettings> clocks, List<ClockSettingsTCP> clocksTCP)
        {
            SerialPort serialPort;
            //RS-232
            foreach (ClockSettings cs in clocks)
            {
                // An empty clock type throws. A type name that ClockType does not define throws
                // from Enum.Parse below.
                if (string.IsNullOrEmpty(cs.ClockType))
                {
                    throw new Exception("Clock type not set. Reading canceled.");
                }

                // The start-number flag is true only for the exact string "On".
                IClock ec = ClockFactory.GetClock((ClockType)Enum.Parse(typeof(ClockType), cs.ClockType), cs.ClockSendsStartNumber == "On");
                if (ec == null)
                {
                    throw new Exception("Clock type not set. Reading canceled.");
                }

                this.activeClockName = ec.Name;

                // A clock listed under RS-232 settings that does not use a serial port throws
                // rather than being skipped.
                if (ec.UsesSerialPort() == false)
                {
                    throw new Exception("Clock does not use serial. Reading canceled.");
                }

                ec.Pass += this.ExternalClock_Pass;
                ec.Shooting += this.newShooting;
                ec.DataReceived += this.ExternalClock_DataReceived;

                // A port of "N/A" means the clock gets its handlers but no port, and is not added
                // to serialPorts or ExternalClocks.
                if (cs.ClockPort != "N/A")
                {
                    // If this clock already has a port, that port is detached and closed first,
                    // with 250 ms pauses so the OS can release it before it is reopened.
                    if (this.serialPorts.ContainsKey(ec))
                    {
                        serialPort = this.serialPorts[ec];
                    }
                    else
                    {
                        serialPort = null;
                    }

                    if (serialPort != null)
                    {
                        serialPort.DataReceived -= this.serialPort_DataReceived;
                        serialPort.ErrorReceived -= this.serialPort_ErrorReceived;
                        if (serialPort.IsOpen)
                        {
                            serialPort.Close();
                            Thread.Sleep(250);
                        }
                    }

                    this.externalClockStatus = SerialPortStatus.WaitingForData;

                    Thread.Sleep(250);
                    int baudRate = int.Parse(cs.BaudRate);
                    // A StopBits setting of "1" gives one stop bit; any other value gives two.
                    // BaudRate must be an integer string or int.Parse throws.
                    StopBits stopBits = cs.StopBits == "1" ? StopBits.One : StopBits.Two;

                    serialPort = new SerialPort(cs.ClockPort, baudRate, Parity.None, 8, stopBits);
                    serialPort.DtrEnable = true;
                    serialPort.RtsEnable = true;

                    // A threshold of 1 raises DataReceived for every arriving byte, so partial
                    // messages reach the parser as they come in.
                    serialPort.ReceivedBytesThreshold = 1;
                    serialPort.DataReceived += this.serialPort_DataReceived;
                    serialPort.ErrorReceived += this.serialPort_ErrorReceived;

                    // Open throws if the port is missing or already in use. The exception leaves
                    // this method and ends the rest of the setup.
                    serialPort.Open();
                    serialPort.DtrEnable = true;

                    // Add throws if this clock is already a key in serialPorts; the port is new.
                    this.serialPorts.Add(ec, serialPort);
                    this.ExternalClocks.TryAdd(serialPort, ec);

                    logger.Info("Starts reading from serial port...");
                }
            }

            foreach (ClockSettingsTCP cs in clocksTCP)
            {
                if (string.IsNullOrEmpty(cs.ClockType))
                {
                    throw new Exception("Clock type not set, reading from network canceled.");
                }

                ClockType ct = (ClockType)Enum.Parse(typeof(ClockType), cs.ClockType);
                IClock ec = ClockFactory.GetClock(ct, false);
                if (ec == null)
                {
                    throw new Exception("Clock type not set, reading from network canceled.");
                }

                this.activeClockName = ec.Name;
                ec.Pass += this.ExternalClock_Pass;
                ec.Shooting += this.newShooting;
                ec.DataReceived += this.ExternalClock_DataReceived;

                // One task per network clock. It runs until Exiting is set, reconnecting whenever
                // the connection drops, fails or stays silent past the read timeout.
                Task myTask = new Task(() =>
                {
                    TcpClient tcpClient = null;
                    NetworkStream networkStream = null;
                    bool reconnect = true;
                    while (!this.Exiting)
                    {
                        if (reconnect)
                        {
                            // On a reconnect, the old client is removed from ExternalClocks and
                            // closed before the new one is added. A failed connect waits 600 ms
                            // and tries again on the next pass.
                            try
                            {
                                if (tcpClient != null && this.ExternalClocks.ContainsKey(tcpClient))
                                {
                                    this.ExternalClocks.TryRemove(tcpClient, out _);
                                    try
                                    {
                                        tcpClient.Close();
                                    }
                                    catch (Exception e)
                                    {
                                        logger.ErrorFormat("Error in closing old connection {0}", e);
                                    }
                                }
                                tcpClient = new TcpClient(cs.Ip, cs.Port);
                                this.ExternalClocks.TryAdd(tcpClient, ec);
                                networkStream = tcpClient.GetStream();
                                // A connection with no byte for 70 seconds makes ReadByte throw.
                                // The catch below then sets reconnect, so a silent device gets a
                                // fresh connection.
                                networkStream.ReadTimeout = 70000;
                                reconnect = false;
                            }
                            catch (Exception)
                            {
                                //Wait before trying to connect again
                                Thread.Sleep(600);
                            }
                        }
                        while (!this.Exiting && !reconnect)
                        {
                            try
                            {
                                // Reads a single byte at a time, so each byte goes through the
                                // parsers and the log as soon as it arrives.
                                int readByte = networkStream.ReadByte();
                                if (readByte == -1)
                                {//Enpoint has shutdown network connection (TCP FIN message).
                                    reconnect = true;
                                    break;
                                }
                                else
                                {
                                    byte[] buffer = new byte[1] { (byte)readByte };
                                    if (!rawMessage.ContainsKey(tcpClient))
                                    {
                                        rawMessage.TryAdd(tcpClient, new List<byte>());
                                    }
                                    rawMessage[tcpClient].AddRange(buffer);

                                    // The clock's raw parser gets all bytes buffered so far for
                                    // this client, and whatever it returns becomes the new buffer
                                    // for the next byte.
                                    rawMessage[tcpClient] = ExternalClocks[tcpClient].ParseCommandRaw(rawMessage[tcpClient]);

                                    if (!this.message.ContainsKey(tcpClient))
                                    {
                                        this.message.TryAdd(tcpClient, "");
                                    }
                                    string endpoint = tcpClient.Client.RemoteEndPoint.ToString();
                                    // The text parser works the same way: the buffered string plus
                                    // the new ASCII character goes in, and the returned string is
                                    // kept for the next byte.
                                    this.message[tcpClient] = this.ExternalClocks[tcpClient].ParseCommand(this.message[tcpClient] + System.Text.Encoding.ASCII.GetString(buffer, 0, 1));
                                    // Each remote endpoint gets its own log file, named through
                                    // fixname.
                                    string logname = Path.Combine(appDataDirectory, "ExternalClockTCP" + fixname(tcpClient) + ".log");
                                    lock (filelock)
                                    {
                                        File.AppendAllText(logname, System.Text.Encoding.ASCII.GetString(buffer, 0, 1));
                                    }
                                    this.externalClockStatus = SerialPortStatus.OpenAndReceiving;
                                }
                            }
                            catch (Exception e)
                            {
                               // Any read or parse error forces a reconnect on the next pass of
                               // the outer loop.
                               reconnect = true;
                                logger.ErrorFormat("Error in reading from external clock {0}", e);
                            }
                        }
                    }
                });
                myTask.Start();
                logger.Info("Starts reading from network...");
            }
        }

        /// <summary>
        /// Turns the remote endpoint into a file-name part: dots become underscores and the colon
        /// becomes a hyphen, so host a.b.c.d on port p gives a_b_c_d-p.
        /// </summary>
        private string fixname(TcpClient client)
        {
            return client.Client.RemoteEndPoint.ToString().Replace(".", "_").Replace(":", "-");
        }

        /// <summary>
        /// Passes a clock's DataReceived on to this controller's subscribers, keeping the clock as
        /// the sender.
        /// </summary>
        private void ExternalClock_DataReceived(object sender, EventArgs e)
        {
            if (this.DataReceived != null)
            {
                this.DataReceived(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Logs the serial error type name and marks the shared status ClosedOrError. The port
        /// stays open and attached.
        /// </summary>
        private void serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            logger.ErrorFormat("Error reading from serial port - {0}", Enum.GetName(e.EventType.GetType(), e.EventType));
            this.externalClockStatus = SerialPortStatus.ClosedOrError;
        }

        /// <summary>
        /// Runs on the serial port's event thread. It moves all available bytes through the port's
        /// clock parsers the same way the TCP reader does, and appends them to the single shared
        /// serial log.
        /// </summary>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                SerialPort s = sender as SerialPort;
                // The buffer is sized to the bytes available at this moment. Only readBytes of
                // them are decoded and logged.
                byte[] buffer = new byte[s.BytesToRead];
                int readBytes = s.Read(buffer, 0, buffer.Length);
                if (!rawMessage.ContainsKey(s))
                {
                    rawMessage.TryAdd(s, new List<byte>());
                }
                rawMessage[s].AddRange(buffer);

                // Looks up the clock by port in ExternalClocks. A port that is missing there
                // throws, and the catch below marks the status ClosedOrError.
                rawMessage[s] = ExternalClocks[s].ParseCommandRaw(rawMessage[s]);

                if (!this.message.ContainsKey(s))
                {
                    this.message.TryAdd(s, "");
                }
                this.message[s] = this.ExternalClocks[s].ParseCommand(this.message[s] + System.Text.Encoding.ASCII.GetString(buffer, 0, readBytes));

                // Two serial clocks append to the same log, so they take turns as the network
                // readers do.
                lock (filelock)
                {
                    File.AppendAllText(Path.Combine(appDataDirectory, "ExternalClock.log"), Encoding.ASCII.GetString(buffer, 0, readBytes));
                }
                this.externalClockStatus = SerialPortStatus.OpenAndReceiving;
            }
            catch (Exception ex)
            {
                // Errors are logged and recorded in the status, not rethrown, so one bad event
                // does not take down the serial event thread.
                logger.ErrorFormat("Error reading from serial port - {0}: {1}", ex.GetType().Name, ex.Message);
                this.externalClockStatus = SerialPortStatus.ClosedOrError;
            }
        }



        /// <summary>
        /// Turns a clock pass into a transaction in one of four ways: a chip read, a clear, a pass
        /// with its own time string, or a pass with a used-time duration.
        /// </summary>
        private void ExternalClock_Pass(object sender, ClockPassEventArgs e)
        {
            logger.DebugFormat("ExternalClock_Pass: {0}", e);

            //Handle Chip Reader
            if (e.ChipID != null)
            {
                // A chip read with an empty Time is dropped. The DateTime.Now default is never
                // stored.
                DateTime time = DateTime.Now;
                if (e.Time != "")
                {
                    // Times are parsed with the invariant culture, so the clock's format must not
                    // depend on the PC's regional settings.
                    time = DateTime.Parse(e.Time, CultureInfo.InvariantCulture);
                    AddPass(time, e.ChipID, "", 5, e.Alias, -1, "", e.MicroSeconds, true, e.TransContent);
                }
                return;
            }

            // A clear deletes the matching external transaction by start number, alias and time,
            // and adds nothing.
            if (e.Clear)
            {
                TransactionFileDAO.DeleteExternalTransaction(e.Startnummer, e.Alias, e.Time);
                return;
            }

            // Without a used time, a pass is stored only when Time is present. Empty Time means no
            // transaction.
            if (!e.IsUsedTime)
            {
                DateTime readTime = DateTime.Now;
                if (!string.IsNullOrEmpty(e.Time))
                {

                    readTime = DateTime.Parse(e.Time, CultureInfo.InvariantCulture);

                    AddPass(readTime, "", e.Startnummer, 5, e.Alias, -1, "", e.MicroSeconds, true);
                }
            }
            else
            {

                // With a used time, e.Time is the duration string handled by the used-time AddPass
                // overload, and ReadTime gives the wall-clock time.
                AddPass(e.ReadTime, "", e.Startnummer, 5, e.Alias, e.Time, e.MicroSeconds, true);

            }

        }

        /// <summary>
        /// Stores a shooting event as a transaction of type SHO, using ChipID as the start number.
        /// Time must parse, or this throws in the clock's event call.
        /// </summary>
        private void newShooting(object sender, ClockPassEventArgs e)
        {
            string id = Guid.NewGuid().ToString();
            TransactionFileDAO.CreateTransaction(id, e.ChipID, DateTime.Parse(e.Time, CultureInfo.InvariantCulture), "", e.Alias, 0, false, e.TransContent,"SHO");
        }

        /// <summary>
        /// Returns the live dictionary itself, so callers see later updates and may change it.
        /// </summary>
        public ConcurrentDictionary<int, DateTime> AntennaReadingStatus()
        {
            return this.antennaReadingStatus;
        }

        public string MostRecentTagId()
        {
            return this.mostRecentTagId;
        }

        /// <summary>
        /// Stores a TIM transaction and returns its new id. It also records the tag with leading
        /// zeros removed as most recent (for example 000123 becomes 123) and stamps the antenna's
        /// last-read time.
        /// </summary>
        public string AddPass(DateTime stopTime, string epc, string startNumber, int stat, string stationAlias = "", int antennaId = -1, string GPIO = "", string microseconds = "",bool checkIfExists = false, string transContent = "")
        {
            string id = Guid.NewGuid().ToString();
            this.mostRecentTagId = epc.TrimStart('0');

            this.antennaReadingStatus[antennaId] = DateTime.Now;

            TransactionFileDAO.CreateTransaction(id, startNumber, stopTime, epc, stationAlias, 0, checkIfExists, transContent, "TIM");
            return id;
        }

        /// <summary>
        /// Converts a used time string in H:M:S.f form to microseconds, adds the optional
        /// microseconds value and stores the result with the transaction.
        /// </summary>
        public void AddPass(DateTime readTime, string epc, string startNumber, int stat, string stationAlias, string usedTime, string microseconds = "", bool checkIfExists = false)
        {
            string id = Guid.NewGuid().ToString();

            // usedTime must contain a dot and two colons, or indexing the split parts throws.
            int timeMicro = int.Parse(usedTime.Split('.')[1]);
            string t = usedTime.Split('.')[0];
            int timeSeconds = int.Parse(t.Split(':')[2]);
            int timeMinutes = int.Parse(t.Split(':')[1]);
            int timeHours = int.Parse(t.Split(':')[0]);

            long msTime = String.IsNullOrEmpty(microseconds) ? 0 : long.Parse(microseconds);
            // The fraction is multiplied by 10000 whatever its length. For example, "01:02:03.45"
            // with no microseconds gives 3600000000 + 120000000 + 3000000 + 450000 = 3723450000,
            // and ".5" would add 50000.
            msTime += timeMicro * 10000L + timeSeconds * 1000000L + timeMinutes * 60 * 1000000L + timeHours * 60 * 60 * 1000000L;

            TransactionFileDAO.CreateTransaction(id, startNumber, readTime, epc, stationAlias, msTime, checkIfExists,"", "TIM");
        }

        /// <summary>
        /// Saves under a given id instead of a new one, with a null epc and no station alias.
        /// </summary>
        public void UpdatePass(string id, string startNumber, DateTime time)
        {
            TransactionFileDAO.CreateTransaction(id, startNumber, time, null, "", 0, false, "", "TIM");
        }

        /// <summary>
        /// Short form used for manual entries: status 1, no alias or antenna, and no duplicate
        /// check.
        /// </summary>
        public string AddPass(DateTime stopTime, string epc, string startNumber)
        {
            return this.AddPass(stopTime, epc, startNumber, 1, "", -1, "", "", false, "");
        }

        /// <summary>
        /// Sends /QM to every Emit clock on an open serial port or on a TCP client, and returns a
        /// message giving how many devices were sent the command.
        /// </summary>
        internal string SpoolEmitClocks()
        {
            int count = 0;
            foreach (KeyValuePair<object, IClock> pair in this.ExternalClocks)
            {
                if (pair.Value is ClockEmit)
                {
                    string emitMessage = "/QM\r\n";
                    byte[] byteMessage = Encoding.ASCII.GetBytes(emitMessage);
                    byte[] message = new byte[1];
                    // Serial clocks are counted only when their port is open. TCP clients are
                    // written to without such a check.
                    if (pair.Key is SerialPort)
                    {
                        if (((SerialPort)pair.Key).IsOpen)
                        {
                            // Sends the command one byte at a time with 5 ms pauses, so a
                            // five-byte /QM command takes about 25 ms per device.
                            foreach (byte b in byteMessage)
                            {
                                message[0] = b;
                                ((SerialPort)pair.Key).Write(message, 0, message.Length);
                                System.Threading.Thread.Sleep(5);
                            }
                            count++;
                        }

                    }
                    else if (pair.Key is TcpClient)
                    {
                        foreach (byte b in byteMessage)
                        {
                            message[0] = b;
                            ((TcpClient)pair.Key).GetStream().Write(message, 0, message.Length);
                            System.Threading.Thread.Sleep(5);
                        }
                        count++;
                    }
                }
            }

            if (count == 0)
            {
                return "No emit clocks connected";
            }

            logger.Info("Sent /QM message to Emit clock.");
            return "Spooling " + count.ToString() + " devices";
        }

        /// <summary>
        /// Sets each Sportel clock, or only onlyThis when given, to the PC's local time as seconds
        /// since midnight. It returns a message giving how many devices were set.
        /// </summary>
        public string SetSportelTimeFromPc(IClock onlyThis = null)
        {
            int count = 0;
            foreach (KeyValuePair<object, IClock> pair in this.ExternalClocks)
            {
                if (onlyThis == null || onlyThis == pair.Value)
                {
                    if (pair.Value is ClockSportel)
                    {
                        if (pair.Key is SerialPort)
                        {
                            if (((SerialPort)pair.Key).IsOpen)
                            {
                                count++;
                                // Records the current second so the loop below can wait until the
                                // next one starts.
                                int second = DateTime.Now.Second;
                                while (true)
                                {
                                    DateTime time = DateTime.Now;
                                    int diffSeconds = (int)(time - DateTime.Today).TotalSeconds;
                                    // Busy-waits in 1 ms steps until the PC clock passes into the
                                    // next whole second, so the seconds-since-midnight sent matches
                                    // the moment of sending, also on a clock that ticks in coarse
                                    // steps and never reads millisecond 0.
                                    if (time.Second != second)
                                    {
                                        // For example, sending at exactly 10:00:00 puts 36000 in
                                        // the message.
                                        string message = "\x01?;0;0;9;" + diffSeconds.ToString() + ";\r\n";
                                        ((SerialPort)pair.Key).Write(message);
                                        break;
                                    }
                                    System.Threading.Thread.Sleep(1);
                                }
                            }

                        }
                        else if (pair.Key is TcpClient)
                        {
                            string endpoint = ((TcpClient)pair.Key).Client.RemoteEndPoint.ToString();
                            count++;
                            int second = DateTime.Now.Second;
                            while (true)
                            {
                                DateTime time = DateTime.Now;
                                int diffSeconds = (int)(time - DateTime.Today).TotalSeconds;
                                // Same wait for the next second as the serial branch, followed by
                                // a logged write to the client's per-endpoint log file.
                                if (time.Second != second)
                                {
                                    string message = "\x01?;0;0;9;" + diffSeconds.ToString() + ";\r\n";
                                    byte[] byteMessage = Encoding.ASCII.GetBytes(message);
                                    lock (filelock)
                                    {
                                        File.AppendAllText(Path.Combine(appDataDirectory, "ExternalClockTCP" + fixname((TcpClient)pair.Key) + ".log"), "Sending: " + message);
                                    }
                                    ((TcpClient)pair.Key).GetStream().Write(byteMessage, 0, byteMessage.Length);
                                    break;
                                }
                                System.Threading.Thread.Sleep(1);
                            }
                        }

                    }
                }
            }

            if (count == 0)
            {
                return "No sportel clocks connected";
            }
            return "Time set in " + count.ToString() + " devices";
        }

        /// <summary>
        /// Same command as SetSportelTimeFromPc, but for a given time and sent at once, with no
        /// wait for a second boundary.
        /// </summary>
        public string SetSportelTime(DateTime dt, IClock onlyThis = null)
        {
            int count = 0;
            foreach (KeyValuePair<object, IClock> pair in this.ExternalClocks)
            {
                if (onlyThis == null || onlyThis == pair.Value)
                {
                    if (pair.Value is ClockSportel)
                    {
                        if (pair.Key is SerialPort)
                        {
                            if (((SerialPort)pair.Key).IsOpen)
                            {
                                count++;
                                // Seconds are counted from today's midnight. For example, today at
                                // 12:30:15 gives 45015, while a dt on another day gives a value
                                // below 0 or above 86399.
                                int diffSeconds = (int)(dt - DateTime.Today).TotalSeconds;
                                string message = "\x01?;0;0;9;" + diffSeconds.ToString() + ";\r\n";
                                ((SerialPort)pair.Key).Write(message);
                            }

                        }
                        else if (pair.Key is TcpClient)
                        {
                            // TCP clients are counted and written to without a connection check,
                            // as in SpoolEmitClocks.
                            count++;
                            int diffSeconds = (int)(dt - DateTime.Today).TotalSeconds;
                            string message = "\x01?;0;0;9;" + diffSeconds.ToString() + ";\r\n";
                            byte[] byteMessage = Encoding.ASCII.GetBytes(message);
                            ((TcpClient)pair.Key).GetStream().Write(byteMessage, 0, byteMessage.Length);
                        }
                    }
                }
            }

            if (count == 0)
            {
                return "No sportel clocks connected";
            }
            return "time set in " + count.ToString() + " devices";

        }
    }
}
