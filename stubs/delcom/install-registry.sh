#!/bin/sh
# STAND-IN setup step for the Delcom driver: writes the registry value its installer writes
# (HKLM System\CurrentControlSet\services\Delcom\USBIODS\Parameters, DeviceName) into Mono's
# registry, so that Knapp finds a device name to open.
exec csharp -e 'Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"System\CurrentControlSet\services\Delcom\USBIODS\Parameters").SetValue("DeviceName", @"\\?\usb#vid_0fc5&pid_b080#delcom0"); print("Delcom DeviceName written to the registry.");'
