/*
 * Event data with two typed values, set once in the constructor; the private setters keep handlers
 * from changing them.
 */
using System;

namespace DraleLia
{
    /// <summary>
    /// Event data carrying two values.
    /// </summary>
    public class EventArgsT<T1, T2> : EventArgs
    {
        public EventArgsT(T1 value1, T2 value2)
        {
            this.Value1 = value1;
            this.Value2 = value2;
        }

        public T1 Value1 { get; private set; }

        public T2 Value2 { get; private set; }
    }
}
