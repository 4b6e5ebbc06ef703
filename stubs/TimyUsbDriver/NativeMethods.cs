// STAND-IN for the native USB driver library that TimyUsb.dll wraps (CUsbIo, pipes, PnP
// notification). It is not the driver: it offers one Timy when the path named by the
// TIMYUSB_DEVICE environment variable exists. Reads come from that file or FIFO as bytes arrive,
// writes are appended to "<path>.sent", and a device attach is signalled once when PnP
// notifications are enabled. Only the members that TimyUsb and TimyUsbDevice call are here.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Daldemex
{
  public struct _GUID { public uint Data1; public ushort Data2; public ushort Data3; public ulong Data4; }
  public struct _USB_DEVICE_DESCRIPTOR { public byte bLength; }
  public struct CUsbIo { public int DeviceIndex; public int Open; }
  public struct CUsbIoPipe { public IntPtr Handle; }
  public struct CUsbIoWriter { public CUsbIoPipe Pipe; }
  public struct TimyUsbDeviceReader { public CUsbIoPipe Pipe; }
  public struct PnPHandler { public IntPtr Attached; public IntPtr Detached; }
  public struct CPnPNotificator { public IntPtr Handler; }

  public static unsafe class NativeMethods
  {
    public const uint WAIT_OBJECT_0 = 0, WAIT_TIMEOUT = 258, USBIO_ERR_NO_SUCH_DEVICE = 0xE0001005;

    private static string DevicePath => Environment.GetEnvironmentVariable("TIMYUSB_DEVICE");

    private static bool DevicePresent(int deviceIndex)
    {
      return deviceIndex == 0 && !string.IsNullOrEmpty(DevicePath) && File.Exists(DevicePath);
    }

    private static IntPtr Keep(object o) => GCHandle.ToIntPtr(GCHandle.Alloc(o));

    private static T Get<T>(IntPtr handle) where T : class =>
      handle == IntPtr.Zero ? null : GCHandle.FromIntPtr(handle).Target as T;

    private static void Free(IntPtr handle)
    {
      if (handle != IntPtr.Zero)
        GCHandle.FromIntPtr(handle).Free();
    }

    public static void* @new(uint size)
    {
      IntPtr p = Marshal.AllocHGlobal((int)size);
      for (int i = 0; i < size; i++)
        Marshal.WriteByte(p, i, 0);
      return (void*)p;
    }

    public static void delete(void* p)
    {
      if (p != null)
        Marshal.FreeHGlobal((IntPtr)p);
    }

    public static CUsbIo* ConstructUsbIo(CUsbIo* memory) => memory;

    public static CUsbIoWriter* ConstructUsbIoWriter(CUsbIoWriter* memory) => memory;

    public static TimyUsbDeviceReader* ConstructTimyUsbDeviceReader(TimyUsbDeviceReader* memory) => memory;

    public static void* CreateDeviceList(CUsbIo* usbIo, _GUID* guid) => @new(8U);

    public static void DestroyUsbDeviceList(void* deviceList) => delete(deviceList);

    public static uint OpenDevice(CUsbIo* usbIo, int deviceIndex, void* deviceList, _GUID* guid)
    {
      if (!DevicePresent(deviceIndex))
        return USBIO_ERR_NO_SUCH_DEVICE;
      usbIo->DeviceIndex = deviceIndex;
      usbIo->Open = 1;
      return 0;
    }

    public static void CloseDevice(CUsbIo* usbIo) => usbIo->Open = 0;

    /// <summary>
    /// A reading pipe gets a pump thread that copies the device file into a queue, so that
    /// ReadPipe can wait with a timeout; a writing pipe appends to the ".sent" file.
    /// </summary>
    public static uint BindPipe(CUsbIoPipe* pipe, int deviceIndex, int endpoint, void* deviceList, _GUID* guid, bool writing)
    {
      if (!DevicePresent(deviceIndex))
        return USBIO_ERR_NO_SUCH_DEVICE;
      if (writing)
      {
        pipe->Handle = Keep(DevicePath + ".sent");
        return 0;
      }
      var queue = new BlockingCollection<byte[]>();
      FileStream stream;
      try
      {
        // Opened for reading and writing so that a FIFO neither blocks the open nor ends at EOF;
        // opened here and not on the pump thread, so that a write made just after the device is
        // reported does not hold the file while the open runs.
        stream = new FileStream(DevicePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
      }
      catch (Exception)
      {
        return USBIO_ERR_NO_SUCH_DEVICE;
      }
      var pump = new Thread(() =>
      {
        try
        {
          using (stream)
          {
            var buffer = new byte[64];
            while (!queue.IsAddingCompleted)
            {
              int n = stream.Read(buffer, 0, buffer.Length);
              if (n > 0)
              {
                var chunk = new byte[n];
                Array.Copy(buffer, chunk, n);
                queue.Add(chunk);
              }
              else
                Thread.Sleep(50);
            }
          }
        }
        catch (Exception)
        {
        }
        queue.CompleteAdding();
      }) { IsBackground = true, Name = "TimyUsbStandInPump" };
      pump.Start();
      pipe->Handle = Keep(queue);
      return 0;
    }

    public static void UnbindPipe(CUsbIoPipe* pipe)
    {
      Get<BlockingCollection<byte[]>>(pipe->Handle)?.CompleteAdding();
      Free(pipe->Handle);
      pipe->Handle = IntPtr.Zero;
    }

    /// <summary>
    /// Waits up to 200 ms for bytes. Returns 0 with *bytesRead = 0 on a timeout, and an error once
    /// the device file is gone or the pipe is unbound.
    /// </summary>
    public static uint ReadPipe(CUsbIoPipe* pipe, byte* buffer, uint size, uint* bytesRead)
    {
      *bytesRead = 0;
      var queue = Get<BlockingCollection<byte[]>>(pipe->Handle);
      if (queue == null || queue.IsCompleted || !File.Exists(DevicePath))
        return USBIO_ERR_NO_SUCH_DEVICE;
      if (queue.TryTake(out byte[] chunk, 200))
      {
        int n = (int)Math.Min(size, (uint)chunk.Length);
        Marshal.Copy(chunk, 0, (IntPtr)buffer, n);
        *bytesRead = (uint)n;
      }
      return 0;
    }

    public static uint WritePipe(CUsbIoPipe* pipe, byte* buffer, uint size)
    {
      string path = Get<string>(pipe->Handle);
      if (path == null)
        return USBIO_ERR_NO_SUCH_DEVICE;
      var bytes = new byte[size];
      Marshal.Copy((IntPtr)buffer, bytes, 0, (int)size);
      using (var stream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
        stream.Write(bytes, 0, bytes.Length);
      return 0;
    }

    public static PnPHandler* ConstructPnPHandler(PnPHandler* memory)
    {
      memory->Attached = Keep(new AutoResetEvent(false));
      memory->Detached = Keep(new AutoResetEvent(false));
      return memory;
    }

    public static CPnPNotificator* ConstructPnPNotificator(CPnPNotificator* memory) => memory;

    /// <summary>
    /// Signals one attach at once, as the driver does for the devices present when notification
    /// starts.
    /// </summary>
    public static uint EnablePnPNotifications(CPnPNotificator* notificator, PnPHandler* handler, _GUID* guid)
    {
      notificator->Handler = (IntPtr)handler;
      Get<AutoResetEvent>(handler->Attached).Set();
      return 0;
    }

    public static void DestroyPnPHandler(PnPHandler* handler)
    {
      Free(handler->Attached);
      Free(handler->Detached);
    }

    public static void* GetAttachedEvent(PnPHandler* handler) => (void*)handler->Attached;

    public static void* GetDetachedEvent(PnPHandler* handler) => (void*)handler->Detached;

    public static uint WaitForSingleObject(void* handle, uint milliseconds)
    {
      var waitHandle = Get<WaitHandle>((IntPtr)handle);
      return waitHandle != null && waitHandle.WaitOne((int)milliseconds) ? WAIT_OBJECT_0 : WAIT_TIMEOUT;
    }
  }
}
