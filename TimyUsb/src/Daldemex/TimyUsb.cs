/*
 * Exposes Timy USB devices through managed events. TimyUsb holds a native device list and a
 * plug-and-play thread. When an attach or detach event is signalled, that thread requeries devices
 * and raises PnPDeviceAttached or PnPDeviceDetached. Each TimyUsbDevice raises raw, line,
 * heartbeat and disconnect events, and TimyUsb's handlers re-raise these as its own events with
 * itself as sender. On disconnect, TimyUsb also drops the device from its connected list. When an
 * ISynchronizeInvoke is supplied, TimyUsb marshals its events onto that object's thread; otherwise
 * handlers run on the thread that raised them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace Daldemex
{
  /// <summary>
  /// Carries one piece of received text. Device names the device it came from, which still holds
  /// when TimyUsb re-raises the event with itself as sender.
  /// </summary>
  public class DataReceivedEventArgs : EventArgs
  {
    string data;
    public string Data
    {
      get { return data; }
      set { data = value; }
    }
    TimyUsbDevice device;
    public TimyUsbDevice Device
    {
      get { return device; }
      set { device = value; }
    }


    public DataReceivedEventArgs()
    {
    }
  }

  /// <summary>
  /// Reports a connection change: the disconnect paths set Connected to false, and TimyUsb's
  /// DeviceConnected sets it to true.
  /// </summary>
  public class DeviceChangedEventArgs : EventArgs
  {
    bool connected;
    public bool Connected
    {
      get { return connected; }
      set { connected = value; }
    }
    TimyUsbDevice device;
    public TimyUsbDevice Device
    {
      get { return device; }
      set { device = value; }
    }


    public DeviceChangedEventArgs()
    {
    }
  }

  /// <summary>
  /// Pairs the originating device with its Time value, which TimyUsb passes on unchanged.
  /// </summary>
  public class HeartbeatReceivedEventArgs : EventArgs
  {
    private TimyUsbDevice device;
    private string time;

    public TimyUsbDevice Device
    {
      get { return device; }
      set { device = value; }
    }

    public string Time
    {
      get { return time; }
      set { time = value; }
    }

    public HeartbeatReceivedEventArgs() { }
  }

  public partial class TimyUsbDevice : IDisposable
  {
    /// <summary>
    /// Native pointers held by this device. StartWriting passes the device list and GUID to
    /// BindPipe together with deviceIndex.
    /// </summary>
    private unsafe CUsbIo* usbIo;
    private unsafe _USB_DEVICE_DESCRIPTOR* deviceDescriptor;
    private unsafe TimyUsbDeviceReader* reader;
    private unsafe CUsbIoWriter* writer;
    private Thread readThread;
    private int deviceIndex;
    private unsafe void* deviceList;
    private unsafe _GUID* deviceGuid;
    private string rawBuffer;

    public int Id;
    public object Tag;
    
    /// <summary>
    /// Allocates native memory for the writer and constructs it in place. constructed stays false
    /// only if ConstructUsbIoWriter throws, and in that case the finally block frees the memory so
    /// it does not leak. A null allocation leaves newWriter null without throwing. The writer is
    /// stored before binding, so if the bind exception is thrown, this.writer still points at the
    /// constructed writer.
    /// </summary>
    private unsafe void StartWriting()
    {
      CUsbIoWriter* memory = (CUsbIoWriter*) NativeMethods.@new(136U);
      CUsbIoWriter* newWriter;
      bool constructed = false;
      try
      {
        if (memory != null)
        {
          newWriter = NativeMethods.ConstructUsbIoWriter(memory);
          constructed = true;
        }
        else
        {
          newWriter = null;
          constructed = true;
        }
      }
      finally
      {
        if (!constructed)
          NativeMethods.delete(memory);
      }
      this.writer = newWriter;
      // Any nonzero result from BindPipe is treated as failure and thrown.
      if (NativeMethods.BindPipe((CUsbIoPipe*) newWriter, this.deviceIndex, 1, this.deviceList, this.deviceGuid, true) != 0U)
        throw new Exception("writer->Bind() failed.");
    }

    /// <summary>
    /// The args are built before the subscriber check, and a local copy of the delegate is invoked.
    /// The handler runs on the calling thread; marshalling is left to TimyUsb.
    /// </summary>
    private void OnRawReceived(string data)
    {
      DataReceivedEventArgs receivedEventArgs = new DataReceivedEventArgs();
      receivedEventArgs.Data = data;
      receivedEventArgs.Device = this;
      EventHandler<DataReceivedEventArgs> handler = this.RawReceived;
      if (handler == null)
        return;
      handler(this, receivedEventArgs);
    }

    private void OnLineReceived(string data)
    {
      DataReceivedEventArgs receivedEventArgs = new DataReceivedEventArgs();
      receivedEventArgs.Data = data;
      receivedEventArgs.Device = this;
      EventHandler<DataReceivedEventArgs> handler = this.LineReceived;
      if (handler == null)
        return;
      handler(this, receivedEventArgs);
    }

    /// <summary>
    /// Raises DeviceDisconnected with Connected false. TimyUsb's handler for it unsubscribes from
    /// this device and removes it from its list.
    /// </summary>
    private void OnDeviceDisconnected()
    {
      DeviceChangedEventArgs changedEventArgs = new DeviceChangedEventArgs();
      changedEventArgs.Connected = false;
      changedEventArgs.Device = this;
      EventHandler<DeviceChangedEventArgs> handler = this.DeviceDisconnected;
      if (handler == null)
        return;
      handler(this, changedEventArgs);
    }

    /// <summary>
    /// Release goes through Close, so disposing and closing share one path.
    /// </summary>
    private void DestroyResources()
    {
      this.Close();
    }

    #region Event Handler Support Members
    
    public event EventHandler<DataReceivedEventArgs> RawReceived;
    /// <summary>
    /// Unlike the On methods, these raise helpers build nothing themselves: the caller supplies
    /// both the sender and the args.
    /// </summary>
    protected void raise_RawReceived(object sender, DataReceivedEventArgs e)
    {
      EventHandler<DataReceivedEventArgs> handler = RawReceived;
      if (handler != null)
        handler(sender, e);
    }
    public event EventHandler<DataReceivedEventArgs> LineReceived;
    protected void raise_LineReceived(object sender, DataReceivedEventArgs e)
    {
      EventHandler<DataReceivedEventArgs> handler = LineReceived;
      if (handler != null)
        handler(sender, e);
    }
    public event EventHandler<DeviceChangedEventArgs> DeviceDisconnected;
    protected void raise_DeviceDisconnected(object sender, DeviceChangedEventArgs e)
    {
      EventHandler<DeviceChangedEventArgs> handler = DeviceDisconnected;
      if (handler != null)
        handler(sender, e);
    }
    public event EventHandler<HeartbeatReceivedEventArgs> HeartbeatReceived;
    protected void raise_HeartbeatReceived(object sender, HeartbeatReceivedEventArgs e)
    {
      EventHandler<HeartbeatReceivedEventArgs> handler = HeartbeatReceived;
      if (handler != null)
        handler(sender, e);
    }
    #endregion

    /// <summary>
    /// Only the disposing path does work; Dispose(false) releases nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.DestroyResources();
      }
    }

    /// <summary>
    /// Finalization is suppressed after release, so the runtime will not also finalize this object.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  public partial class TimyUsb : IDisposable
  {
    /// <summary>
    /// A non-null usbIo is what Start checks to see whether it has already run. connectedDevices
    /// also serves as the lock object for list changes and snapshots.
    /// </summary>
    private unsafe CUsbIo* usbIo;
    private unsafe void* deviceList;
    private unsafe CPnPNotificator* pnpNotificator;
    private unsafe PnPHandler* pnpHandler;
    private Thread pnpThread;
    private ISynchronizeInvoke synchronizeInvoke;
    private List<TimyUsbDevice> connectedDevices;
    private int attachedDevicesCount;
    private int deviceSequentialId;

    /// <summary>
    /// The null guard plus resetting the pointer make a second call a no-op instead of destroying
    /// the list again.
    /// </summary>
    private unsafe void DestroyDeviceList()
    {
      if (this.deviceList == null)
        return;
      NativeMethods.DestroyUsbDeviceList(this.deviceList);
      this.deviceList = null;
    }

    /// <summary>
    /// Runs on pnpThread, alternating 100 ms waits on the attach event and the detach event. With
    /// neither signalled, each event is checked roughly every 200 ms. QueryDevices runs before the
    /// matching event is raised. The loop has no exit condition of its own.
    /// </summary>
    private unsafe void OnPnPThread()
    {
      void* attachedEvent = NativeMethods.GetAttachedEvent(this.pnpHandler);
      void* detachedEvent = NativeMethods.GetDetachedEvent(this.pnpHandler);
      while (true)
      {
        // WAIT_OBJECT_0 means the event was signalled within the timeout; a timeout falls through
        // to the next check.
        if (NativeMethods.WaitForSingleObject(attachedEvent, 100U) == NativeMethods.WAIT_OBJECT_0)
        {
          this.QueryDevices();
          this.OnPnPDeviceAttached();
        }
        if (NativeMethods.WaitForSingleObject(detachedEvent, 100U) == NativeMethods.WAIT_OBJECT_0)
        {
          this.QueryDevices();
          this.OnPnPDeviceDetached();
        }
      }
    }

    private void OnPnPDeviceAttached()
    {
      // The delegate is copied first, so a handler removed on another thread cannot leave a null
      // delegate to invoke.
      EventHandler handler = this.PnPDeviceAttached;
      if (handler == null)
        return;
      // Invoke blocks until the handler finishes on the target thread, so the PnP thread waits for
      // it. The sender is this TimyUsb and the args are null.
      if (this.synchronizeInvoke != null && this.synchronizeInvoke.InvokeRequired)
        this.synchronizeInvoke.Invoke(handler, new object[2]
        {
          this,
          null
        });
      else
        handler(this, null);
    }

    private void OnPnPDeviceDetached()
    {
      EventHandler handler = this.PnPDeviceDetached;
      if (handler == null)
        return;
      if (this.synchronizeInvoke != null && this.synchronizeInvoke.InvokeRequired)
        this.synchronizeInvoke.Invoke(handler, new object[2]
        {
          this,
          null
        });
      else
        handler(this, null);
    }

    /// <summary>
    /// Builds args with Connected true and the new device, then marshals them like the other
    /// TimyUsb events.
    /// </summary>
    private void OnDeviceConnected(TimyUsbDevice timy)
    {
      DeviceChangedEventArgs changedEventArgs = new DeviceChangedEventArgs();
      changedEventArgs.Connected = true;
      changedEventArgs.Device = timy;
      EventHandler<DeviceChangedEventArgs> handler = this.DeviceConnected;
      if (handler == null)
        return;
      if (this.synchronizeInvoke != null && this.synchronizeInvoke.InvokeRequired)
        this.synchronizeInvoke.Invoke(handler, new object[2]
        {
          this,
          changedEventArgs
        });
      else
        handler(this, changedEventArgs);
    }

    /// <summary>
    /// Unsubscribes from all four device events by building equal delegates (same target and
    /// method). After that, later events from that device are no longer forwarded, and the device
    /// no longer holds this object through those handlers. The disconnect is then re-raised as
    /// TimyUsb's own event.
    /// </summary>
    private void timy_DeviceDisconnected(object sender, DeviceChangedEventArgs e)
    {
      TimyUsbDevice device = (TimyUsbDevice)sender;
      device.DeviceDisconnected -= new EventHandler<DeviceChangedEventArgs>(this.timy_DeviceDisconnected);
      device.RawReceived -= new EventHandler<DataReceivedEventArgs>(this.timy_RawReceived);
      device.LineReceived -= new EventHandler<DataReceivedEventArgs>(this.timy_LineReceived);
      device.HeartbeatReceived -= new EventHandler<HeartbeatReceivedEventArgs>(this.timy_HeartbeatReceived);
      // This runs on the device's thread while Send and GetConnectedDevices may run on another,
      // so the list is changed under its lock, as QueryDevices does.
      lock (this.connectedDevices)
        this.connectedDevices.Remove(device);
      this.OnDeviceDisconnected(device);
    }

    private void OnDeviceDisconnected(TimyUsbDevice timy)
    {
      DeviceChangedEventArgs changedEventArgs = new DeviceChangedEventArgs();
      changedEventArgs.Connected = false;
      changedEventArgs.Device = timy;
      EventHandler<DeviceChangedEventArgs> handler = this.DeviceDisconnected;
      if (handler == null)
        return;
      if (this.synchronizeInvoke != null && this.synchronizeInvoke.InvokeRequired)
        this.synchronizeInvoke.Invoke(handler, new object[2]
        {
          this,
          changedEventArgs
        });
      else
        handler(this, changedEventArgs);
    }

    /// <summary>
    /// Forwards device data. The sender becomes this TimyUsb, while e.Device still identifies the
    /// device, and the same args object is passed on.
    /// </summary>
    private void timy_RawReceived(object sender, DataReceivedEventArgs e)
    {
      this.OnRawReceived(e);
    }

    private void OnRawReceived(DataReceivedEventArgs e)
    {
      EventHandler<DataReceivedEventArgs> handler = this.RawReceived;
      if (handler == null)
        return;
      if (this.synchronizeInvoke != null && this.synchronizeInvoke.InvokeRequired)
        this.synchronizeInvoke.Invoke(handler, new object[2]
        {
          this,
          e
        });
      else
        handler(this, e);
    }

    /// <summary>
    /// Complete lines are forwarded the same way as raw data.
    /// </summary>
    private void timy_LineReceived(object sender, DataReceivedEventArgs e)
    {
      this.OnLineReceived(e);
    }

    private void OnLineReceived(DataReceivedEventArgs e)
    {
      EventHandler<DataReceivedEventArgs> handler = this.LineReceived;
      if (handler == null)
        return;
      if (this.synchronizeInvoke != null && this.synchronizeInvoke.InvokeRequired)
        this.synchronizeInvoke.Invoke(handler, new object[2]
        {
          this,
          e
        });
      else
        handler(this, e);
    }

    /// <summary>
    /// Heartbeats are forwarded the same way, with their args reused.
    /// </summary>
    private void timy_HeartbeatReceived(object sender, HeartbeatReceivedEventArgs e)
    {
      this.OnHeartbeatReceived(e);
    }

    private void OnHeartbeatReceived(HeartbeatReceivedEventArgs e)
    {
      EventHandler<HeartbeatReceivedEventArgs> handler = this.HeartbeatReceived;
      if (handler == null)
        return;
      if (this.synchronizeInvoke != null && this.synchronizeInvoke.InvokeRequired)
        this.synchronizeInvoke.Invoke(handler, new object[2]
        {
          this,
          e
        });
      else
        handler(this, e);
    }

    /// <summary>
    /// Resets the counters and replaces connectedDevices with a new empty list, which discards any
    /// tracked devices. It repeats what the constructors do.
    /// </summary>
    private void Initialize()
    {
      this.attachedDevicesCount = 0;
      this.deviceSequentialId = 1;
      this.connectedDevices = new List<TimyUsbDevice>();
    }
    
    #region Event Handler Support Members
    
    public event EventHandler PnPDeviceAttached;
    public event EventHandler PnPDeviceDetached;
    public event EventHandler<DeviceChangedEventArgs> DeviceConnected;
    public event EventHandler<DeviceChangedEventArgs> DeviceDisconnected;
    public event EventHandler<DataReceivedEventArgs> RawReceived;
    public event EventHandler<DataReceivedEventArgs> LineReceived;
    public event EventHandler<HeartbeatReceivedEventArgs> HeartbeatReceived;
    #endregion

    public TimyUsb()
    {
      this.attachedDevicesCount = 0;
      this.deviceSequentialId = 1;
      this.connectedDevices = new List<TimyUsbDevice>();
    }

    /// <summary>
    /// With this constructor, events raised off the target's thread are marshalled onto it. The
    /// parameterless constructor leaves synchronizeInvoke null, so handlers run on whatever thread
    /// raised them.
    /// </summary>
    public TimyUsb(ISynchronizeInvoke synchronizeInvoke)
    {
      this.synchronizeInvoke = synchronizeInvoke;
      this.attachedDevicesCount = 0;
      this.deviceSequentialId = 1;
      this.connectedDevices = new List<TimyUsbDevice>();
    }

    public int AttachedDevicesCount
    {
      get
      {
        return this.attachedDevicesCount;
      }
    }

    public int ConnectedDevicesCount
    {
      get
      {
        return this.connectedDevices.Count;
      }
    }

    /// <summary>
    /// A carriage return is appended unless one is already there: "T" becomes "T\r", while "T\r" is
    /// kept as is. A null command throws at EndsWith.
    /// </summary>
    public void Send(string command)
    {
      if (!command.EndsWith("\r"))
        command = command + "\r";
      // Sends to every connected device in list order, from a snapshot, so a device that
      // disconnects meanwhile does not break the loop.
      foreach (TimyUsbDevice device in this.GetConnectedDevices())
        device.Send(command);
    }

    /// <summary>
    /// Copies the list under its lock, so callers can iterate or change the copy without touching
    /// the tracked devices.
    /// </summary>
    public List<TimyUsbDevice> GetConnectedDevices()
    {
      lock (this.connectedDevices)
        return new List<TimyUsbDevice>(this.connectedDevices);
    }

    /// <summary>
    /// Repeat calls return at once once usbIo is set. The native object is constructed in place
    /// with the same free-on-throw guard as StartWriting. usbIo is assigned before
    /// InitializePnPNotifications and the first QueryDevices run.
    /// </summary>
    public unsafe void Start()
    {
      if (this.usbIo != null)
        return;
      CUsbIo* memory = (CUsbIo*) NativeMethods.@new(68U);
      CUsbIo* cUsbIoPtr;
      bool constructed = false;
      try
      {
        if (memory != null)
        {
          cUsbIoPtr = NativeMethods.ConstructUsbIo(memory);
          constructed = true;
        }
        else
        {
          cUsbIoPtr = null;
          constructed = true;
        }
      }
      finally
      {
        if (!constructed)
          NativeMethods.delete(memory);
      }
      this.usbIo = cUsbIoPtr;
      this.InitializePnPNotifications();
      this.QueryDevices();
    }

    /// <summary>
    /// As in TimyUsbDevice, only Dispose(true) releases anything.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.DestroyResources();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
