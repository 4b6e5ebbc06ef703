/*
 * Watches a device through the native DLL and raises trykket when its reading moves away from
 * idle. The constructor takes a device name from the registry and opens the device. Only if the
 * returned handle is non-zero does it store a first reading as the idle value and start a
 * background loop. Each pass of the loop calls getRetVal, compares the result with the idle value
 * and with the previous reading in lastRet, stores it and sleeps 1 ms. getRetVal shares lastRet
 * with the loop, and the finalizer sets quit and closes the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading;
using Microsoft.Win32;

namespace RendaRel
{
    public class Knapp
    {
        private const double USBIODS = 1.0;
        private const double USBDELVI = 2.0;
        private const double USBNDSPY = 3.0;

        /* LEDColors */
        private const int GREENLED = 0;
        private const int REDLED = 1;
        private const int BLUELED = 2;

        /* LEDModes */
        private const int LEDOFF = 0;
        private const int LEDON = 1;
        private const int LEDFLASH = 2;

        private static Knapp instance = null;

        /// <summary>
        /// Fallback idle value. It stays in use when the device does not open, or when the
        /// constructor's first read fails and getRetVal falls back to it.
        /// </summary>
        private String _StdValue = "255253000080";
        private String lastRet;

        [DllImport("DelcomDll.dll", EntryPoint = "DelcomGetDLLVersion", CharSet = CharSet.Auto)]
        public static extern double getDllVersion();
        [DllImport("DelcomDll.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr DelcomOpenDevice([MarshalAs(UnmanagedType.LPStr)] string DeviceName, int Mode);
        [DllImport("DelcomDll.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        public static extern int DelcomLEDControl(IntPtr DeviceHandle, int Color, int Mode);
        [DllImport("DelcomDll.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        public static extern int DelcomCloseDevice(IntPtr DeviceHandle);
        [DllImport("DelcomDll.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        public static extern int DelcomReadDeviceSerialNum([MarshalAs(UnmanagedType.LPStr)] string dummy, IntPtr DeviceHandle);
        [DllImport("DelcomDll.dll", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        public static extern int DelcomSendPacket(IntPtr DeviceHandle, ref packetUp up, ref packetDown down);

        /// <summary>
        /// Raised on the background worker's thread, not the thread that built the object, so a
        /// handler that touches UI must marshal back itself.
        /// </summary>
        public event EventHandler trykket;
        public String StdValue
        {
            get
            {
                return _StdValue;
            }
            set
            {
                _StdValue = value;
            }
        }
        private string DeviceName;
        private int Mode;
        private IntPtr DeviceHandle;

        /// <summary>
        /// Read once when the instance is created. If the key or its value is missing, the device
        /// name is null and no device opens.
        /// </summary>
        Microsoft.Win32.RegistryKey key = Registry.LocalMachine.OpenSubKey("System\\CurrentControlSet\\services\\Delcom\\USBIODS\\Parameters\\");
        
        public String LastRetValue 
        {
            get
            {
                return lastRet;
            }
            set
            {
                lastRet = value;
            }
        }
       
        public static Knapp Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Knapp();
                }

                return instance;
            }
        }

        private bool quit = false;
        /// <summary>
        /// The idle value is read before the worker starts, so the first comparison already has a
        /// live baseline. Whatever the device reports now counts as idle: if it holds reading A
        /// here, A becomes idle, and a later return to its usual reading differs from A and raises
        /// trykket.
        /// </summary>
        public Knapp()
        {
            DeviceName = key?.GetValue("DeviceName")?.ToString();
            DeviceHandle = DelcomOpenDevice(DeviceName, Mode);

            if (DeviceHandle.ToInt32() != 0)
            {
                StdValue = getRetVal();
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                worker.RunWorkerAsync();
            }
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            
            while (!quit)
            {
                String next = getRetVal();

                if(next != StdValue)
                {
                    if(next != lastRet)
                    {
                        if(trykket != null)
                        {
                            // A handler that throws must not end the polling, so later presses
                            // are still reported.
                            try
                            {
                                this.trykket(this, new EventArgs());
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.TraceError("trykket handler failed: {0}", ex);
                            }
                        }
                    }
                    
                }

                // Stored on every pass, idle readings included, so an idle gap between two
                // identical readings resets it: I, A, I, A fires twice.
                lastRet = next;
                Thread.Sleep(1);
            }
        }

        ~Knapp()
        {
            quit = true;
            DelcomCloseDevice(this.DeviceHandle);
        }

        public String getCurrentStateValue()
        {
            return "Value just now: " + getRetVal();
        }

        /// <summary>
        /// Sends one request packet and turns the eight reply bytes into a single string of their
        /// decimal values, B0 first, with no padding and no separators.
        /// </summary>
        public String getRetVal()
        {
            packetDown down = new packetDown();
            packetUp up = new packetUp();

            up.MajorCmd = 0x0B;
            up.MinorCmd = 0x00;
            up.Length = 0;

            // On failure down stays all zeros, which is no reading: the previous poll's value is
            // returned instead (the idle value before the first), so no false press fires.
            if (DelcomSendPacket(DeviceHandle, ref up, ref down) != 0)
            {
                return lastRet ?? StdValue;
            }
            // Example: B0 = 1, B1 = 23 and the rest 0 give "1" + "23" + six "0" = "123000000".
            return down.B0.ToString() + down.B1.ToString() + down.B2.ToString() + down.B3.ToString()+down.B4.ToString()+down.B5.ToString()+down.B6.ToString()+down.B7.ToString();
        }

        public struct packetDown
        {
            public byte B0;
            public byte B1;
            public byte B2;
            public byte B3;
            public byte B4;
            public byte B5;
            public byte B6;
            public byte B7;
        }

        /// <summary>
        /// Request buffer passed by ref. A struct's default sequential layout puts the six single
        /// bytes at offsets 0 to 5 and the Int16 at offset 6, eight bytes in all, so reordering
        /// fields changes what the native side reads.
        /// </summary>
        public struct packetUp
        {
            public byte Recipient;
            public byte DeviceModel;
            public byte MajorCmd;
            public byte MinorCmd;
            public byte DataLSB;
            public byte DataMSB;
            public Int16 Length;
        }
    }
}
