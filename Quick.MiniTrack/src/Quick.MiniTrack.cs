using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Quick.MiniTrack {
	/// <summary>
	/// Each datagram is handled on one background thread, and all events are raised on that thread.
	/// </summary>
	public class UdpListener {
		private Thread thread;
		private volatile bool running = false;
		private int port;
		private UdpClient udpClient;
		private IPEndPoint ipEndPoint;

		public delegate void TimedEventReceived(MiniTrackTimedEvent timedEvent);
		public event TimedEventReceived OnTimedEventReceived;

		public delegate void ConnectionState(bool connected);
		public event ConnectionState ConnectionStateChanged;

		public delegate void TimedEventFormatError(string message);
		public event TimedEventFormatError OnTimedEventFormatError;

		private object padlock = new object();

		public UdpListener(int port) {
			this.port = port;
			this.ipEndPoint = new IPEndPoint(IPAddress.Any, port);
		}

		private void OnConnectionStateChanged(bool connected) {
			if (ConnectionStateChanged != null) {
				ConnectionStateChanged(connected);
			}
		}

		public void Start() {
			// A listener that is already running keeps its one thread on the socket.
			if (this.thread != null && this.thread.IsAlive) return;
			this.running = true;
			if (udpClient == null) {
				this.udpClient = new UdpClient(port, AddressFamily.InterNetwork);
			}
			this.thread = new Thread(new ThreadStart(Listen));
			this.thread.IsBackground = true;
			this.thread.Start();
		}

		public void Stop() {
			this.running = false;
			lock(padlock) {
				Monitor.Pulse(padlock);
			}
			// Closing the socket ends a waiting Receive, so the thread ends now and the port is
			// free; the next Start opens a new socket.
			if (this.udpClient != null) this.udpClient.Close();
			if (this.thread != null) this.thread.Join();
			this.udpClient = null;
		}

		private void Listen() {
			var connectionLost = false;
			// Reports connected as soon as the thread starts, before any data arrives.
			OnConnectionStateChanged(!connectionLost);

			while (running) {
				if (connectionLost) {
					lock (padlock) {
						// Waits up to 10 seconds before reopening the socket; Stop pulses the lock
						// to end the wait early, and the loop then exits.
						Monitor.Wait(padlock, 10000);
						if (!running) break;
					}
					try {
						// The old socket still holds the port, so it is closed before the port is
						// bound again.
						this.udpClient.Close();
						this.udpClient = new UdpClient(port, AddressFamily.InterNetwork);
						connectionLost = false;
						OnConnectionStateChanged(!connectionLost);
					} catch (SocketException) {
						connectionLost = true;
						OnConnectionStateChanged(!connectionLost);
					}
				}

				try {
					var receivedMessage = this.udpClient.Receive(ref ipEndPoint);
					// Stop closes the socket to end a waiting Receive; a datagram that arrives
					// just as Stop is called is dropped.
					if (!running) break;
					// Only "\n" is removed, so a "\r" stays at the end of the last field.
					var message = Encoding.UTF8.GetString(receivedMessage).Replace("\n", "");
					var timedEvent = GetEventFromMessage(message);
					if (timedEvent != null && OnTimedEventReceived != null) {
						OnTimedEventReceived(timedEvent);
					}
				} catch (SocketException) {
					connectionLost = true;
					OnConnectionStateChanged(!connectionLost);
				} catch (ObjectDisposedException) {
					// Stop closed the socket; the loop ends as running is cleared.
				}
			}
		}

		private MiniTrackTimedEvent GetEventFromMessage(string message) {
			try {
				var items = message.Split(separator);
				// A message must have exactly 10 comma-separated fields. Any other count, or an
				// unknown first field, is dropped with no error event.
				if (items.Length != 10) return null;  //Tamaño mensaje erroneo
				if (items[0] != "P" && items[0] != "K" && items[0] != "I") return null; //No es un mensaje de control valido
				var trackingEvent = new MiniTrackTimedEvent();
				//Detectar tipo de evento
				if (items[0] == "P") {
					trackingEvent.Type = EventType.Tag;
				} else if (items[0] == "I") {
					trackingEvent.Type = EventType.Immediate;
				} else if (items[0] == "K") {
					trackingEvent.Type = EventType.Gpio;
				}
				int puerto;
				if (int.TryParse(items[3], out puerto)) {
					// A tag read on a reader port above 8 is reported as Active. If the port does
					// not parse, the type stays Tag and the parse below throws a FormatException,
					// which is reported as an error.
					if (trackingEvent.Type == EventType.Tag && puerto > 8) {
						trackingEvent.Type = EventType.Active;
					}
				}
				trackingEvent.Tag = int.Parse(items[1]);
				trackingEvent.GatorNumber = int.Parse(items[3]);
				trackingEvent.MacAddress = items[4];
				DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				var seconds = double.Parse(items[6], CultureInfo.InvariantCulture);
				// Field 6 is seconds since 1970-01-01 UTC and may have a fraction, so 1.5 gives
				// 00:00:01.5. An out-of-range value throws an ArgumentException, which is reported
				// as an error.
				trackingEvent.Time = epoch.AddSeconds(seconds);
				return trackingEvent;
			} catch (FormatException e) {
				if (OnTimedEventFormatError != null) {
					OnTimedEventFormatError(e.Message);
				}
			} catch (OverflowException e) {
				if (OnTimedEventFormatError != null) {
					OnTimedEventFormatError(e.Message);
				}
			} catch (ArgumentException e) {
				if (OnTimedEventFormatError != null) {
					OnTimedEventFormatError(e.Message);
				}
			}
			return null;
		}

		private static int ConvertPortNumber(int port) {
			switch (port) {
				case 8:
					return 1;
				case 4:
					return 2;
				case 3:
					return 5;
				case 2:
					return 3;
				case 1:
					return 4;
				default:
					throw new FormatException(string.Format("Port number {0} not supported.", port));
			}
		}

		private static readonly char[] separator = ",".ToCharArray();
	}

	public class MiniTrackTimedEvent {
		public EventType Type { get; set; }
		public int Tag { get; set; }
		public DateTime Time { get; set; }
		public string MacAddress { get; set; }
		public int GatorNumber { get; set; }
	}

	public enum EventType {
		Gpio = 0,
		Immediate = 1,
		Tag = 2,
		Active = 3
	}
}
