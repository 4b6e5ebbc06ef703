/*
 * Maps a ClockType value to a new IClock that parses that clock's output, then copies the
 * start-number flag onto it. Most types are built with a direct constructor call. The
 * TimyUsbStopWatch type is instead created by reflection from an assembly file loaded at runtime.
 * A ClockType with no matching case gives null, and the flag is then not set.
 */
using System;
using System.Reflection;
namespace DraleLia.Clocks
{
    public class ClockFactory
    {
        /// <summary>
        /// Returns a fresh instance on each call, or null for any ClockType not listed in the
        /// switch.
        /// </summary>
        public static IClock GetClock(ClockType clockType, bool hasStartNumber)
        {
            IClock clock = null;
            switch (clockType)
            {
                case ClockType.TimyStopWatch:
                    clock = new ClockTimyStopWatch();
                    break;
                case ClockType.CometMemo:
                    clock = new ClockCometMemo();
                    break;
                case ClockType.TagHeuer:
                    clock = new ClockTagHeuer();
                    break;
                case ClockType.TDC4000:
                    clock = new ClockTDC4000();
                    break;
                case ClockType.TDC800X:
                    clock = new ClockTDC800XProgram0();
                    break;
                case ClockType.S4Program3:
                    clock = new ClockS4Program3();
                    break;
                case ClockType.S4Program0:
                    clock = new ClockS4Program0();
                    break;
                case ClockType.Emit:
                    clock = new ClockEmit();
                    break;
                case ClockType.Sportel:
                    clock = new ClockSportel();
                    break;
                case ClockType.OPTIc2:
                    clock = new ClockOPTIc2();
                    break;
                case ClockType.MyLapsP3:
                    clock = new ClockMyLapsP3();
                    break;
                case ClockType.ClockTDC800XProgramParallellNet:
                    clock = new ClockTDC800XProgramParallellNet();
                    break;
                case ClockType.TimyUsbStopWatch:
                    // Assembly.LoadFrom throws if the file cannot be found or loaded, so this case
                    // can fail where the others cannot.
                    var asm = Assembly.LoadFrom("DaldemexUSBClock.dll");
                    // If the type name is not found, GetType returns null and CreateInstance
                    // throws. If the type does not implement IClock, the "as" cast yields null
                    // instead.
                    clock = Activator.CreateInstance(asm.GetType("DraleLia.Clocks.ClockTimyUsbStopWatch")) as IClock;
                    break;
            }

            // This guard keeps an unmatched or non-IClock result from throwing; the caller
            // receives null.
            if (clock != null)
                clock.HasStartNumber = hasStartNumber;

            return clock;
        }
    }
}
