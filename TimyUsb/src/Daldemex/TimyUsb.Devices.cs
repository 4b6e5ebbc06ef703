/*
 * Drives USB timing devices through native calls. TimyUsbDevice opens one device and owns its
 * reader and writer pipes. On its own background thread it turns incoming bytes into RawReceived
 * and LineReceived events. TimyUsb sets up plug-and-play notification, finds the attached devices
 * and tracks the connected ones. For a device, the constructor opens and binds, the owner hooks
 * the events, StartReading starts the thread, and Close stops the thread before freeing the native
 * objects it reads through.
 */
using System;
using System.Text;
using System.Threading;

namespace Daldemex
{
  public partial class TimyUsbDevice
  {
    /// <summary>
    /// Opens the device at deviceIndex and binds its writer and reader pipes; reading starts with
    /// StartReading, once the owner has hooked the events.
    /// </summary>
    internal unsafe TimyUsbDevice(int deviceIndex, void* deviceList, _GUID* deviceGuid)
    {
      this.deviceIndex = deviceIndex;
      this.deviceList = deviceList;
      this.deviceGuid = deviceGuid;
      this.rawBuffer = string.Empty;
      // The native object is allocated with @new and then constructed in place; Close frees it
      // with delete.
      this.usbIo = NativeMethods.ConstructUsbIo((CUsbIo*) NativeMethods.@new((uint) sizeof(CUsbIo)));
      if (NativeMethods.OpenDevice(this.usbIo, deviceIndex, deviceList, deviceGuid) != 0U)
        throw new Exception("usbIo->Open() failed.");
      this.StartWriting();
      this.reader = NativeMethods.ConstructTimyUsbDeviceReader((TimyUsbDeviceReader*) NativeMethods.@new((uint) sizeof(TimyUsbDeviceReader)));
      // In USB endpoint addressing the high bit marks an IN endpoint, so 0x81 is endpoint 1 read
      // from the device, and false binds this pipe for reading.
      if (NativeMethods.BindPipe((CUsbIoPipe*) this.reader, deviceIndex, 0x81, deviceList, deviceGuid, false) != 0U)
        throw new Exception("reader->Bind() failed.");
    }

    internal int DeviceIndex
    {
      get { return this.deviceIndex; }
    }

    internal void StartReading()
    {
      this.readThread = new Thread(this.ReadLoop);
      this.readThread.IsBackground = true;
      this.readThread.Name = "TimyUsbReader";
      this.readThread.Start();
    }

    /// <summary>
    /// Raises RawReceived with each chunk and LineReceived with each line ended by CR (without
    /// it); an unfinished line waits in rawBuffer. A failed read means the device is gone.
    /// </summary>
    private unsafe void ReadLoop()
    {
      byte[] chunk = new byte[64];
      // The readThread field is the stop signal: the loop runs only while it still refers to this
      // thread. Close clears it, and a second StartReading replaces it, so the older loop ends.
      while (this.readThread == Thread.CurrentThread)
      {
        uint bytesRead;
        uint status;
        fixed (byte* buffer = chunk)
          status = NativeMethods.ReadPipe((CUsbIoPipe*) this.reader, buffer, (uint) chunk.Length, &bytesRead);
        // Checked again after the blocking read, because Close may have run meanwhile; returning
        // here keeps events from being raised after Close.
        if (this.readThread != Thread.CurrentThread)
          return;
        // Any nonzero status is taken as removal: DeviceDisconnected is raised and the thread
        // ends.
        if (status != 0U)
        {
          this.OnDeviceDisconnected();
          return;
        }
        // A read can succeed with no bytes, as ReadPipe does when its wait times out, and the loop
        // then simply reads again.
        if (bytesRead == 0U)
          continue;
        string data = Encoding.ASCII.GetString(chunk, 0, (int) bytesRead);
        this.OnRawReceived(data);
        this.rawBuffer += data;
        int end;
        // Example: rawBuffer "CD" plus chunk "E\rF\rG" gives "CDE\rF\rG". The loop raises the
        // lines "CDE" and "F" and leaves "G" waiting. A LF after a CR stays at the start of the
        // next line.
        while ((end = this.rawBuffer.IndexOf('\r')) >= 0)
        {
          string line = this.rawBuffer.Substring(0, end);
          this.rawBuffer = this.rawBuffer.Substring(end + 1);
          this.OnLineReceived(line);
        }
      }
    }

    public unsafe void Send(string command)
    {
      byte[] bytes = Encoding.ASCII.GetBytes(command);
      uint status;
      fixed (byte* buffer = bytes)
        status = NativeMethods.WritePipe((CUsbIoPipe*) this.writer, buffer, (uint) bytes.Length);
      if (status != 0U)
        throw new Exception("writer->Write() failed.");
    }

    /// <summary>
    /// Stops the read thread and releases the pipes and the device; a second call does nothing.
    /// </summary>
    public unsafe void Close()
    {
      // The field is cleared before the join, so the loop sees the stop signal after its current
      // read. The join is skipped when Close runs on the read thread itself, for example from a
      // DeviceDisconnected handler, where it would wait forever.
      Thread thread = this.readThread;
      this.readThread = null;
      if (thread != null && thread != Thread.CurrentThread)
        thread.Join();
      if (this.reader != null)
        NativeMethods.UnbindPipe((CUsbIoPipe*) this.reader);
      NativeMethods.delete(this.reader);
      this.reader = null;
      if (this.writer != null)
        NativeMethods.UnbindPipe((CUsbIoPipe*) this.writer);
      NativeMethods.delete(this.writer);
      this.writer = null;
      if (this.usbIo != null)
        NativeMethods.CloseDevice(this.usbIo);
      NativeMethods.delete(this.usbIo);
      // Setting each pointer to null after delete is what makes a second Close harmless, since the
      // unbind and close calls are skipped for null pointers.
      this.usbIo = null;
    }
  }

  public partial class TimyUsb
  {
    /// <summary>
    /// QueryDevices probes indices 0 to 15 only, so a device at a higher index is never found.
    /// </summary>
    private const int MaxDevices = 16;
    private static readonly Guid TimyInterfaceGuid = new Guid("6e2f1a9c-4b7d-4c3e-9a51-2d8f0b7c3e14");
    private unsafe _GUID* interfaceGuid;

    private unsafe void InitializePnPNotifications()
    {
      // The Guid is copied into native memory because the native calls take a _GUID pointer, and
      // that pointer must stay valid until DestroyResources frees it.
      this.interfaceGuid = (_GUID*) NativeMethods.@new((uint) sizeof(_GUID));
      *(Guid*) this.interfaceGuid = TimyInterfaceGuid;
      this.pnpHandler = NativeMethods.ConstructPnPHandler((PnPHandler*) NativeMethods.@new((uint) sizeof(PnPHandler)));
      this.pnpNotificator = NativeMethods.ConstructPnPNotificator((CPnPNotificator*) NativeMethods.@new((uint) sizeof(CPnPNotificator)));
      if (NativeMethods.EnablePnPNotifications(this.pnpNotificator, this.pnpHandler, this.interfaceGuid) != 0U)
        throw new Exception("pnpNotificator->EnableDeviceNotifications() failed.");
      this.pnpThread = new Thread(this.OnPnPThread);
      this.pnpThread.IsBackground = true;
      this.pnpThread.Name = "TimyUsbPnP";
      this.pnpThread.Start();
    }

    /// <summary>
    /// Counts the attached devices and connects each one that is not connected yet, with the next
    /// sequential id. Runs on the caller of Start and on the PnP thread, so it is locked.
    /// </summary>
    private unsafe void QueryDevices()
    {
      lock (this.connectedDevices)
      {
        this.DestroyDeviceList();
        this.deviceList = NativeMethods.CreateDeviceList(this.usbIo, this.interfaceGuid);
        int attached = 0;
        for (int index = 0; index < MaxDevices; index++)
        {
          // Opening serves as the presence probe: a failure skips the index, and a success is
          // closed again at once so that TimyUsbDevice can open the device itself.
          if (NativeMethods.OpenDevice(this.usbIo, index, this.deviceList, this.interfaceGuid) != 0U)
            continue;
          NativeMethods.CloseDevice(this.usbIo);
          attached++;
          // A device already connected at this index is counted but not recreated, so repeated
          // queries add only new devices.
          if (this.connectedDevices.Exists(device => device.DeviceIndex == index))
            continue;
          TimyUsbDevice timy = new TimyUsbDevice(index, this.deviceList, this.interfaceGuid);
          timy.DeviceDisconnected += new EventHandler<DeviceChangedEventArgs>(this.timy_DeviceDisconnected);
          timy.RawReceived += new EventHandler<DataReceivedEventArgs>(this.timy_RawReceived);
          timy.LineReceived += new EventHandler<DataReceivedEventArgs>(this.timy_LineReceived);
          timy.HeartbeatReceived += new EventHandler<HeartbeatReceivedEventArgs>(this.timy_HeartbeatReceived);
          timy.Id = this.deviceSequentialId++;
          this.connectedDevices.Add(timy);
          // DeviceConnected is raised before StartReading, so handlers can hook the device's
          // events before any data arrives.
          this.OnDeviceConnected(timy);
          timy.StartReading();
        }
        this.attachedDevicesCount = attached;
      }
    }

    private unsafe void DestroyResources()
    {
      if (this.pnpThread != null)
      {
        // The PnP thread is stopped first so it cannot query devices while they are being
        // disposed.
        this.pnpThread.Abort();
        this.pnpThread = null;
      }
      foreach (TimyUsbDevice device in this.GetConnectedDevices())
        device.Dispose();
      lock (this.connectedDevices)
        this.connectedDevices.Clear();
      if (this.pnpHandler != null)
        NativeMethods.DestroyPnPHandler(this.pnpHandler);
      NativeMethods.delete(this.pnpHandler);
      this.pnpHandler = null;
      NativeMethods.delete(this.pnpNotificator);
      this.pnpNotificator = null;
      this.DestroyDeviceList();
      NativeMethods.delete(this.usbIo);
      this.usbIo = null;
      NativeMethods.delete(this.interfaceGuid);
      this.interfaceGuid = null;
    }
  }
}
