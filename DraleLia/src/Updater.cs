/*
 * Uploads stored transactions to up to two StreamManagerService servers, using one worker thread
 * per server. A worker runs while its enabled setting is on and Stop has not been called. Each
 * worker connects over TCP and logs in with a seed-and-hash exchange. It then repeatedly fetches
 * batches of untransferred transactions from TransactionFileDAO and writes each one as a text
 * line. Where required, it waits for the server's ack naming the transaction's UUID, then records
 * UploadedOk or Retry. Every line written is also forwarded to Program.TcpServer, and every
 * fetched transaction is handed to MainFrm.TVHandler. A failed login read, write or ack closes the
 * connection, and the worker reconnects and logs in again.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using log4net;

namespace DraleLia {
    public class Updater {
        private readonly string appDataDirectory;
        private Thread primaryUpdater;
        private Thread secondaryUpdater;
        private readonly TransactionFileDAO transactionFileDao;
        /// <summary>
        /// Cleared by Stop. Every loop in a worker checks this together with the server's enabled
        /// setting, so a worker ends at its next check once either is off.
        /// </summary>
        private volatile bool running = true;

        /// <summary>
        /// Set true as soon as the TCP connect succeeds, before login. Set false on failures and on
        /// a refused login. Other threads read these flags through the properties below.
        /// </summary>
        private bool primaryConnected;
        private bool secondaryConnected;

        public bool PrimaryConnected => primaryConnected;

        public bool SecondaryConnected => secondaryConnected;

        public Updater(string appDataDirectory, TransactionFileDAO TransactionFileDAO) {
            this.appDataDirectory = appDataDirectory;
            this.transactionFileDao = TransactionFileDAO;

            // Workers start here only for servers enabled at construction; the handler subscribed
            // below starts them later. These are background threads, so they do not keep the
            // process alive.
            if (Settings.Default.PrimarySmsEnabled) {
                primaryUpdater = new Thread(() => StreamManagerServiceUpdater(true));
                primaryUpdater.IsBackground = true;
                primaryUpdater.Name = "PrimaryUpdater";
                primaryUpdater.Start();
            }
            
            if (Settings.Default.SecondarySmsEnabled) {
                secondaryUpdater = new Thread(() => StreamManagerServiceUpdater(false));
                secondaryUpdater.IsBackground = true;
                secondaryUpdater.Name = "SecondaryUpdater";
                secondaryUpdater.Start();
            }

            Settings.Default.PropertyChanged += Default_PropertyChanged;
        }

        /// <summary>
        /// Only enabling is handled; a worker ends by itself once its loop conditions see the
        /// setting off. A worker that is still alive is kept rather than doubled. For example, if
        /// the setting is toggled off and on during a 10 second retry sleep, the same worker simply
        /// carries on. After Stop, a worker started here exits at once because running is false.
        /// </summary>
        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "PrimarySmsEnabled" && Settings.Default.PrimarySmsEnabled) {
                if (primaryUpdater != null && primaryUpdater.IsAlive) {
                    return;
                }
                // Unlike the constructor's workers, these threads keep the default foreground
                // setting, so a running one keeps the process alive until it ends.
                primaryUpdater = new Thread(() => StreamManagerServiceUpdater(true));
                primaryUpdater.Name = "PrimaryUpdater";
                primaryUpdater.Start();
                return;
            }
            if (e.PropertyName == "SecondarySmsEnabled" && Settings.Default.SecondarySmsEnabled) {
                if (secondaryUpdater != null && secondaryUpdater.IsAlive) {
                    return;
                }
                secondaryUpdater = new Thread(() => StreamManagerServiceUpdater(false));
                secondaryUpdater.Name = "SecondaryUpdater";
                secondaryUpdater.Start();
            }
        }

        /// <summary>
        /// The joins can take a while, because a worker only notices running at a loop check. That
        /// check may come after a 10 second retry sleep, a blocking connect, or a read that waits
        /// up to its 10 second timeout.
        /// </summary>
        public void Stop() {
            running = false;
            if (primaryUpdater != null && primaryUpdater.IsAlive) {
                primaryUpdater.Join();
            }
            if (secondaryUpdater != null && secondaryUpdater.IsAlive) {
                secondaryUpdater.Join();
            }
        }
        
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Worker body for the primary or secondary server. The host, port, credentials and enabled
        /// flag are reread from settings on each attempt and each loop check, so changes take
        /// effect without restarting the thread.
        /// </summary>
        private void StreamManagerServiceUpdater(bool primary) {
            // Set once and never changed in this method, so the stream-setting request and every
            // ack wait below always run.
            bool new_style_stream_file = true;
            TcpClient client = null;
            string hostname = string.Empty;
            int port = 0;
            bool authorized = false;
            byte[] buffer = null;

            while (running && 
                   ((primary && Settings.Default.PrimarySmsEnabled) || (!primary && Settings.Default.SecondarySmsEnabled)))
            {
                Thread.Sleep(50);

                // Connect loop. A successful connect breaks out straight to the session below. A
                // failed one closes the client and waits 10 seconds before the next attempt.
                while (running && ((primary && Settings.Default.PrimarySmsEnabled) || (!primary && Settings.Default.SecondarySmsEnabled)))
                {
                    if (client != null && client.Connected)
                    {
                        break;
                    }
                    try
                    {
                        hostname = primary ? Settings.Default.PrimarySmsHostname : Settings.Default.SecondarySmsHostname;
                        port = primary ? Settings.Default.PrimarySmsPort :  Settings.Default.SecondarySmsPort;
                        logger.Info($"Connecting to StreamManagerService on {hostname}:{port}");
                        client = new TcpClient();
                        client.Connect(hostname, port);
                        // Every new connection starts unauthorized, so the full login runs again
                        // after each reconnect.
                        authorized = false;
                        if (primary) {
                            primaryConnected = true;
                        }
                        else {
                            secondaryConnected = true;
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        logger.Error($"Failed to connect to StreamManagerService on {hostname}:{port}.", ex);
                        // A closed client throws on Connected, so it is dropped as well.
                        client.Close();
                        client = null;
                        if (primary) {
                            primaryConnected = false;
                        }
                        else {
                            secondaryConnected = false;
                        }
                    }
                    // Reached only after a failed attempt, because a successful connect breaks out
                    // above.
                    Thread.Sleep(10000);
                }

                // After the connect loop, client is null or unconnected when the server was
                // disabled or running was cleared before a connection was made; the outer loop
                // then ends instead of reading from it.
                if (client == null || !client.Connected)
                {
                    break;
                }
                var reader = new StreamReader(client.GetStream());
                var stream = client.GetStream();
                // The timeout applies to every ReadLine through the reader, which wraps this same
                // stream. If the server stays silent for more than 10 seconds during the seed,
                // authorize or ack waits, the read throws and the catch at the end reconnects.
                stream.ReadTimeout = 10000;
                while (running && ((primary && Settings.Default.PrimarySmsEnabled) || (!primary && Settings.Default.SecondarySmsEnabled))) {
                    try {
                        string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
                        if (!authorized) {
                            // The opening line is the program name, this assembly's file version
                            // and a fixed tag, separated by ~. The replies are then searched for
                            // the seed.
                            string auth = $"DraleLia~{version}~CTP01\r\n";
                            buffer = System.Text.Encoding.UTF8.GetBytes(auth);
                            stream.Write(buffer, 0, buffer.Length);
                            
                            // authentication-seed=
                            string seed = string.Empty;
                            string line = string.Empty;
                            try {
                                do {
                                    line = reader.ReadLine();
                                    // Lines before the marker are skipped. The seed is the 40
                                    // characters right after the 20-character marker, so a shorter
                                    // remainder makes Substring throw. A closed connection gives a
                                    // null line, which throws on IndexOf. Both cases clear the
                                    // flag and rethrow into a reconnect. An empty line ends the
                                    // search with an empty seed.
                                    int ix = line.IndexOf("authentication-seed=");
                                    if (ix != -1) {
                                        seed = line.Substring(ix + 20, 40);
                                        break;
                                    }
                                } while (!string.IsNullOrEmpty(line));
                            }
                            catch (Exception ex) {
                                if (primary) {
                                    primaryConnected = false;
                                }
                                else {
                                    secondaryConnected = false;
                                }
                                logger.Error("Recieve of authentication seed failed or timed out.", ex); ;
                                throw;
                            }
                            
                            // authorize~<system username>~<Sha1(seed+password)>
                            string username = primary ? Settings.Default.PrimaryUsername : Settings.Default.SecondaryUsername;
                            string password = primary ? Settings.Default.PrimaryPassword : Settings.Default.SecondaryPassword;
                            // The password itself is never written to the stream. The line carries
                            // the user name and Util.GetSha1Hash of the seed followed by the
                            // password.
                            string authorize = $"authorize~{username}~{Util.GetSha1Hash(seed+password)}\r\n";
                            byte[] auth_bytes = System.Text.Encoding.UTF8.GetBytes(authorize);
                            stream.Write(auth_bytes, 0, auth_bytes.Length);

                            try {
                                do {
                                    // Lines before the ack are skipped. An empty line or a closed
                                    // connection ends the wait with authorized false, which the
                                    // check below treats as a refused login.
                                    line = reader.ReadLine();
                                    authorized = line != null && line.Contains("ack~authorize");
                                } while (!string.IsNullOrEmpty(line) && (!authorized));
                            }
                            catch (Exception ex) {
                                if (primary) {
                                    primaryConnected = false;
                                }
                                else {
                                    secondaryConnected = false;
                                }
                                logger.Error("StreamManagerService authorization timed out or failed.", ex);
                                throw;
                            }

                            if (new_style_stream_file) {
                                // Sent on every login. The wait that follows skips lines until it
                                // sees exactly ack~SET_STREAM_SETTING or the connection closes.
                                var set_ack = $"SET_STREAM_SETTING~ACK_RECEIVED~1\r\n";
                                byte[] set_ack_bytes = System.Text.Encoding.UTF8.GetBytes(set_ack);
                                stream.Write(set_ack_bytes, 0, set_ack_bytes.Length);
                                
                                try {
                                    // A closed connection (null) ends the wait as well.
                                    do {
                                        line = reader.ReadLine();
                                    } while (line != null && line != "ack~SET_STREAM_SETTING");
                                }
                                catch (Exception ex) {
                                    // Unlike the two login reads above, a failure here is only
                                    // logged. The flag is cleared but nothing is rethrown, so the
                                    // worker goes on to send with authorized still true.
                                    if (primary) {
                                        primaryConnected = false;
                                    }
                                    else {
                                        secondaryConnected = false;
                                    }
                                    logger.Error("StreamManagerService setting timed out or failed.", ex);
                                }
                            }
                        }
                        // A login the server refuses clears this server's connected flag and ends
                        // this thread for good; it is not retried. A seed or authorization read
                        // that fails or times out is thrown to the catch below, which reconnects.
                        if (!authorized) {
                            if (primary) {
                                primaryConnected = false;
                            }
                            else {
                                secondaryConnected = false;
                            }
                            logger.Error("Authorization not accepted.");
                            client.Close();
                            return;
                        }

                        // Each pass of the transfer loop sends up to 50 transactions from each of
                        // two queries, then drains incoming lines. With nothing pending, a pass is
                        // just the two queries and the 10 ms pause.
                        while (running && ((primary && Settings.Default.PrimarySmsEnabled) || (!primary && Settings.Default.SecondarySmsEnabled)))
                        {
                            Stopwatch watch = new Stopwatch();
                            watch.Start();
                            StorageType storage_type = primary ? StorageType.PrimaryService : StorageType.SecondaryService;
                            // The second query below differs only in its third argument. Its
                            // results are also marked with an extra true argument to
                            // SetSyncStatus.
                            var transactions = transactionFileDao.GetNonTransferredTransactions(storage_type, true, false, 50).getTransactions();
                            int sent_transactions = 0;
                            foreach (Transaction transaction in transactions) {
                                // Every fetched transaction goes to the TV handler, including ones
                                // this batch skips. AddTransaction drops repeats by time, bib tag
                                // and device, so a transaction fetched again later, or by both
                                // workers, is queued for TV only once, provided a TV address was
                                // set the first time.
                                if (MainFrm.TVHandler != null) {
                                    MainFrm.TVHandler.AddTransaction(transaction);
                                }

                                // From this batch, only transactions that carry STATIONALIAS or
                                // have type DISABLE or SHO are sent. The rest are neither sent nor
                                // given a new sync status here.
                                if (transaction.Content.ContainsKey("STATIONALIAS") ||
                                    transaction.TransType == "DISABLE" ||
                                    transaction.TransType == "SHO") {
                                    bool wait_for_ack = false;
                                    try {
                                        string send;
                                        // TAGID, DISABLE and SHO transactions are sent as a
                                        // RAW_TRANS line of semicolon-separated fields and wait
                                        // for an ack. The rest use the CT01_33 form and are marked
                                        // uploaded without waiting for an ack.
                                        if (transaction.Content.ContainsKey("TAGID") ||
                                            transaction.TransType == "DISABLE" ||
                                            transaction.TransType == "SHO") {
                                            send = $"RAW_TRANS~{transaction.DeviceID};{transaction.UUID};" +
                                                       $"{transaction.TUID};{transaction.CrTime};" +
                                                       $"{transaction.BibTag};{transaction.TransType};" +
                                                       $"{transaction.GetContentString()}\r\n";
                                            wait_for_ack = true;
                                        }
                                        else {
                                            string regId = transaction.DeviceID;
                                            string serial = ChronoTrackControllerRegistry.Instance.Controllers.ContainsKey(regId) ?
                                                                ChronoTrackControllerRegistry.Instance.Controllers[regId].Serial :
                                                                "00000";
                                            string prefix = transaction.Content.ContainsKey("PREFIX") ?
                                                                    transaction.GetContentEntry<string>("PREFIX") :
                                                                    string.Empty;
                                            string c_antennaId = transaction.Content.ContainsKey("ANTENNAID") ? transaction.Content["ANTENNAID"].ToString() : "1";
                                            // The {1} parts are literal 1s. Take bib 123 with no
                                            // PREFIX, a device missing from the registry and no
                                            // ANTENNAID: the line is CT01_33~1~MINI00000~123~,
                                            // then CrTime, ~1~, DeviceID, ~, and
                                            // Util.AntennaIdToGatorNumber of 1. A non-numeric
                                            // ANTENNAID makes int.Parse throw, and the transaction
                                            // is marked Retry.
                                            send = $"CT01_33~{1}~{prefix}MINI{serial}~{transaction.BibTag}~" +
                                                       $"{transaction.CrTime}~{1}~" +
                                                       $"{transaction.DeviceID}~{Util.AntennaIdToGatorNumber(int.Parse(c_antennaId))}\r\n";
                                        }

                                        logger.DebugFormat("stream.Write: {0}", send);
                                        buffer = System.Text.Encoding.UTF8.GetBytes(send);
                                        stream.Write(buffer, 0, buffer.Length);

                                        try {
                                            // The line is forwarded only after the server write
                                            // succeeds. A throw from TcpServer.Send also ends in
                                            // Retry and a reconnect.
                                            Program.TcpServer.Send(send);

                                            if (new_style_stream_file && wait_for_ack) {
                                                try  {
                                                    string line = "";
                                                    // Lines not starting with ackreceive~ are skipped.
                                                    // The second ~ field must equal the UUID:
                                                    // ackreceive~X passes for UUID X, and any other
                                                    // value throws. A closed connection gives a null
                                                    // line, which throws on StartsWith. Either throw
                                                    // passes up through both catches, which mark the
                                                    // transaction Retry and end the session.
                                                    do {
                                                        line = reader.ReadLine();
                                                    } while (!line.StartsWith("ackreceive~"));
                                                    string[] ack = line.Split('~');
                                                    if (ack[1] != transaction.UUID) {
                                                        throw new Exception($"Wrong ack from StreamManager, expected " +
                                                                            $"{transaction.UUID} got {ack[1]}]");
                                                    }
                                                }
                                                catch (Exception ex) {
                                                    if (primary) {
                                                        primaryConnected = false;
                                                    }
                                                    else {
                                                        secondaryConnected = false;
                                                    }
                                                    logger.Error("StreamManagerService ack timed out or failed.", ex);
                                                    throw;
                                                }
                                            }
                                            ++sent_transactions;
                                            // Reached only after the write and the forward have
                                            // succeeded, and, for RAW_TRANS lines, a matching ack.
                                            transactionFileDao.SetSyncStatus(primary ? StorageType.PrimaryService : StorageType.SecondaryService, 
                                                                             transaction.UUID, SyncStatus.UploadedOk);
                                        }
                                        catch (Exception ex) {
                                            logger.Error("Sending of transaction to TCPCClients failed.", ex);
                                            throw;
                                        }
                                    }
                                    catch (Exception ex) {
                                        // Any failure marks this transaction Retry, even if the
                                        // server already received its line. The rethrow abandons
                                        // the rest of the batch, and the catch at the end of the
                                        // method reconnects.
                                        if (primary) {
                                            primaryConnected = false;
                                        }
                                        else {
                                            secondaryConnected = false;
                                        }
                                        transactionFileDao.SetSyncStatus(primary ? StorageType.PrimaryService : StorageType.SecondaryService, 
                                                                         transaction.UUID, SyncStatus.Retry);
                                        logger.Error("Sending of transaction to StreamManagerService failed.", ex);
                                        throw;
                                    }
                                }
                            }
                            if (sent_transactions > 0) {
                                // The elapsed time covers the fetch and every send of this batch.
                                string info =
                                    $"Sent {sent_transactions} transactions to {(primary ? "primary" : "secondary")} " +
                                    $"StreamMangagerService in {watch.ElapsedMilliseconds} milliseconds.";
                                logger.Info(info);
                            }
                            
                            // Every transaction in this second batch is sent as RAW_TRANS and
                            // waits for its ack, whatever its type or content.
                            transactions = transactionFileDao.GetNonTransferredTransactions(storage_type, 
                                                                                            true, true, 50).getTransactions();
                            foreach (Transaction transaction in transactions) {
                                if (MainFrm.TVHandler != null) {
                                    MainFrm.TVHandler.AddTransaction(transaction);
                                }
                                try {
                                    string send = $"RAW_TRANS~{transaction.DeviceID};{transaction.UUID};" +
                                                 $"{transaction.TUID};{transaction.CrTime};" +
                                                 $"{transaction.BibTag};{transaction.TransType};" +
                                                 $"{transaction.GetContentString()}\r\n";
                                   
                                    buffer = System.Text.Encoding.UTF8.GetBytes(send);
                                    stream.Write(buffer, 0, buffer.Length);

                                    try {
                                        logger.DebugFormat("Sender {0}", send);
                                        Program.TcpServer.Send(send);

                                        if (new_style_stream_file) {
                                            try {  
                                                string line = "";
                                                do {
                                                    line = reader.ReadLine();
                                                } while (!line.StartsWith("ackreceive~"));
                                                string[] ack = line.Split('~');
                                                if(ack[1] != transaction.UUID) {
                                                    throw new Exception($"Wrong ack from StreamManager, expected " +
                                                                        $"{transaction.UUID} got {ack[1]}]");
                                                }
                                            }
                                            catch (Exception ex) {
                                                if (primary) {
                                                    primaryConnected = false;
                                                }
                                                else {
                                                    secondaryConnected = false;
                                                }
                                                logger.Error("StreamManagerService ack timed out or failed.", ex);
                                                throw;
                                            }
                                        }
                                        // Marked uploaded only after the ack matched. Failures are
                                        // handled as in the first batch: Retry, with the same
                                        // extra argument, then a reconnect.
                                        transactionFileDao.SetSyncStatus(primary ? StorageType.PrimaryService : StorageType.SecondaryService, 
                                                                         transaction.UUID, SyncStatus.UploadedOk, true);
                                        logger.DebugFormat("Sendt {0}", send);
                                    }
                                    catch (Exception ex) {
                                        logger.Error("Sending of transaction to TCPCClients failed.", ex);
                                        throw;
                                    }
                                }
                                catch (Exception ex) {
                                    if (primary) {
                                        primaryConnected = false;
                                    }
                                    else {
                                        secondaryConnected = false;
                                    }                                    
                                    transactionFileDao.SetSyncStatus(primary ? StorageType.PrimaryService : StorageType.SecondaryService, 
                                                                     transaction.UUID, SyncStatus.Retry, true);
                                    logger.Error("Sending of transaction to StreamManagerService failed.", ex);
                                    throw;
                                }
                            }

                            Thread.Sleep(10);
                            // Lines that arrived between passes are read and discarded. The check
                            // only sees bytes still waiting on the socket.
                            if (stream.DataAvailable) {
                                do {
                                    string message = reader.ReadLine();
                                } while(stream.DataAvailable);
                            }
                        }
                    }
                    catch (Exception ex) {
                        // Every exception rethrown by the login and transfer code ends up here.
                        if (primary) {
                            primaryConnected = false;
                        }
                        else {
                            secondaryConnected = false;
                        }
                        logger.Error($"Error in communication with StreamManagerService on {hostname}:{port}", ex);
                        // The client is closed, so after a 2 second pause the outer loop connects
                        // and logs in again instead of reading stale lines on the old connection.
                        client.Close();
                        client = null;
                        Thread.Sleep(2000);
                        break;
                    }
                }
            }
            // The thread ends with its connection closed.
            client?.Close();
        }
    }
}
