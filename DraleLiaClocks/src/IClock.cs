/*
 * Contract for a clock: parse commands as text or raw bytes, raise Pass and Shooting events with
 * ClockPassEventArgs, and report serial-port use.
 */
using System;
using System.Collections.Generic;
namespace DraleLia.Clocks
{
	public interface IClock
	{
		string Name { get; }
		bool HasStartNumber { get; set; }
		string ParseCommand(string command);
        List<byte> ParseCommandRaw(List<byte> data);
		event EventHandler<ClockPassEventArgs> Pass;
		event EventHandler<ClockPassEventArgs> Shooting;
		event EventHandler DataReceived;
		bool UsesSerialPort();
	}
}
