/*
 * Forwards transactions to a TV service as HTTP GET requests and reports whether that service
 * answers. A timer sends a Status request every 10 seconds and raises StatusChanged when the
 * result flips, or on the first poll since the address was last cleared. SetAddress creates or
 * clears the HttpClient that every request goes through. With no client, transactions are refused
 * and an empty status is reported. AddTransaction drops transactions it has already seen, by time,
 * bib tag and device, and queues the rest. A background task drains the queue and posts each
 * transaction synchronously.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using log4net;

namespace DraleLia.TV
{
    public class TVHandler
    {
        private string baseUrl;
        private HttpClient client;
        private Timer statusTimer;

        public bool IsConnected;
        private bool isInitialized;
        private HashSet<string> transferred = new HashSet<string>();
        
        private ConcurrentQueue<Transaction> timeQueue = new ConcurrentQueue<Transaction>();
        private AutoResetEvent timeQueueEvent = new AutoResetEvent(false);
        private CancellationTokenSource timeTaskCancel;
        private Task timeQueueTask;
        private bool exiting;

        public event System.EventHandler<string> StatusChanged;

        public TVHandler() {
            // The timer first fires after 1 second and then every 10 seconds, on a pool thread.
            // Each tick blocks for up to the 1 second request timeout.
            statusTimer = new Timer(onStatus, null, new TimeSpan(0, 0, 1), new TimeSpan(0, 0, 10));
        }

        public void StopTimer()
        {
            statusTimer.Dispose();
            statusTimer = null;
        }

        private void onStatus(object state)
        {
            // With no client, every tick reports an empty status and leaves isInitialized unset,
            // so the first poll after a valid SetAddress still raises the event.
            if (client == null)
            {
                StatusChanged?.Invoke(this, "");    
                return;
            }

            if (statusTimer == null)
            {
                return;
            }

            var oldIsConnected = IsConnected;
            string status = "";

            try
            {
                // Any failure counts as disconnected. This includes the 1 second timeout and a
                // non-success status code, both of which surface from send as exceptions.
                send("Status");
                IsConnected = true;
                status = "TV: Connected";
            }
            catch
            {
                IsConnected = false;
                status = "TV: Disconnected";
            }

            if (oldIsConnected != IsConnected || !isInitialized)
            {
                StatusChanged?.Invoke(this, status);
            }

            isInitialized = true;
        }

        private void postTransaction(Transaction transaction)
        {
            // CrTime must match the day-first dotted pattern with milliseconds exactly; it is
            // rewritten year-first with dashes. Text in any other form makes ParseExact throw, and
            // processTimeQueue only logs that. The transaction is then lost, because it is already
            // dequeued and its key is already in transferred.
            string request = $"TimeRecorder/Transaction?DeviceId={transaction.DeviceID}&BibTag={transaction.BibTag}" +
                             $"&Time={DateTime.ParseExact(transaction.CrTime, "dd.MM.yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)}&TransType={transaction.TransType}" +
                             $"&UUID={transaction.UUID}&TUID={transaction.TUID}&TransContent={Uri.EscapeDataString(transaction.TextContent)}&Version=TVHandler1.1";
            logger.InfoFormat("Sending {0} to {1}", request, client?.BaseAddress);
            send(request);
        }

        public void SetAddress(string address)
        {
            Uri url = null;

            if (!string.IsNullOrEmpty(address) && !address.ToLower().StartsWith("http")) {
                address = "http://" + address;
            }

            // The appended slash makes doRequest's string concatenation produce the base address,
            // a slash, then the path. For example, Status becomes the base address followed by
            // /Status.
            if (string.IsNullOrEmpty(address) || !Uri.TryCreate(address + "/", UriKind.Absolute, out url))
            {
                client?.Dispose();
                client = null;
                baseUrl = "";
                isInitialized = false;
                IsConnected = false;
                onStatus(null);
                return;
            }

            // baseUrl stores the address without the slash. Passing the same address again does
            // nothing, so the existing client and status are kept.
            if (address != baseUrl)
            {
                try
                {
                    baseUrl = address;
                    // Requests time out after 1 second, which keeps the blocking status poll and
                    // posts short. The client for the old address is disposed.
                    client?.Dispose();
                    client = new HttpClient() { BaseAddress = url, Timeout = new TimeSpan(0,0,0,1) };
                }
                catch
                {
                    throw;
                }

                onStatus(null);
            }
        }

        public void AddTransaction(Transaction transaction)
        {
            logger.InfoFormat("Adding transaction to queue {0}", transaction);
            string key = transaction.CrTime + "-" + transaction.BibTag.ToString() + "-" + transaction.DeviceID;
            // Both sender threads call this, so the set is checked and filled under its lock.
            lock (transferred)
            {
                // When there is no client, the key is not recorded, so the same transaction is
                // accepted once an address has been set.
                if (client == null || transferred.Contains(key))
                {
                    return;
                }

                transferred.Add(key);
            }
            timeQueue.Enqueue(transaction);
            startTimeQueue();
        }

        private void startTimeQueue()
        {
            // Once the task exists, it only needs waking. Its continuation clears timeQueueTask
            // after the loop ends, so the next call starts a new task.
            if (timeQueueTask != null)
            {
                timeQueueEvent.Set();
                return;
            }

            timeTaskCancel = new CancellationTokenSource();
            timeQueueTask = Task.Factory.StartNew(() =>
            {
                while (!exiting && !timeTaskCancel.Token.IsCancellationRequested)
                {
                    if (timeTaskCancel.Token.IsCancellationRequested)
                    {
                        break;
                    }

                    processTimeQueue();
                }
            }, timeTaskCancel.Token).ContinueWith(t =>
            {
                if (timeQueueTask != null) {
                    Task.Factory.StartNew(() =>
                    {
                        if (timeQueueTask != null) {
                            timeQueueTask.Dispose();
                            timeQueueTask = null;
                        }
                    });
                }
            });
        }

        private void processTimeQueue()
        {
            try
            {
                if (timeQueue.Count == 0)
                {
                    // The wait lasts only 1 ms, so the task loop polls about once a millisecond. A
                    // Set from startTimeQueue wakes it early.
                    timeQueueEvent.Reset();
                    timeQueueEvent.WaitOne(1);
                    return;
                }

                // A throw from postTransaction ends this drain. Transactions still queued are
                // taken on the next pass of the task loop.
                while (timeQueue.Count > 0 && !exiting)
                {
                    Transaction transaction;
                    if (timeQueue.TryDequeue(out transaction))
                    {
                        postTransaction(transaction);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Error: {0}", ex);
            }
        }

        private Stream send(string path)
        {
            Stream stream = null;
            try
            {
                // Result blocks the caller until the request completes or times out. Failures
                // arrive wrapped in an AggregateException and are passed on unchanged.
                stream = doRequest(path).Result;
            }
            catch
            {
                throw;
            }
            return stream;
        }

        private async Task<Stream> doRequest(string path)
        {
            // The request and its response are disposed once answered; callers look only at whether
            // the request succeeded, so the returned stream is closed with them.
            using (var request = new HttpRequestMessage(HttpMethod.Get, $"{client.BaseAddress}{path}"))
            using (var response = await client.SendAsync(request).ConfigureAwait(false))
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception(response.StatusCode.ToString());
                }

                return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
            }
        }

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    }
}
