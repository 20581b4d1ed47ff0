/*
 * Exposes the temperature sensors of an OpenHardwareMonitor Computer, with only the CPU enabled,
 * by index. The constructor opens the computer and copies every temperature sensor into a fixed
 * array in two passes. count and temp read from that array. Readings only change when update runs
 * the visitor, so call update before temp.
 */
using System;
using OpenHardwareMonitor.Hardware;
using System.Diagnostics;
using System.Runtime.InteropServices;

class OpenHardwareInterface
{
    private UpdateVisitor _uv;
    private PersistentSettings _ps;
    private ISensor[] _sensors;

    private Computer cputer;

    /// <summary>
    /// Makes an ANSI null-terminated copy in unmanaged memory and scans to the terminator to get
    /// the byte length ("abc" gives 3). It passes the buffer and length to dp, then frees the copy,
    /// so the pointer is invalid once dp returns.
    /// </summary>
    static public unsafe void MarshalString(string s, std.g* os) {
        SByte* buffer = (SByte*)Marshal.StringToHGlobalAnsi(s).ToPointer();
        SByte* ptr = buffer;
        while (*ptr != 0)
            ptr++;
        Module1.dp(os, buffer, (uint)(ptr - buffer));

        Marshal.FreeHGlobal((IntPtr)buffer);
    }

    public void update() {

        cputer.Accept(_uv);
    }

    public int count()
    {
        return _sensors.GetLength(0);
    }

    public float temp(int index)
    {
        // Out-of-range indices and sensors with no reading yet yield -1 instead of throwing.
        if (index >= 0 && index < _sensors.GetLength(0))
        {
            return _sensors[index].Value ?? -1;
        }

        return -1;
    }

    public float maxtemp(int index)
    {
        return 87;
    }

    public OpenHardwareInterface() 
    {
        Debug.WriteLine("OpenHardwareInterface()");
        _ps = new PersistentSettings();
        _uv = new UpdateVisitor();

        Debug.WriteLine("gcnew OpenHardwareMonitor::Hardware::Computer(_ps)\n");
        cputer = new Computer(_ps);
        cputer.CPUEnabled = true;
        cputer.Open();
        Debug.WriteLine(cputer.GetReport());

        // Count temperature sensors
        int count = 0;
        foreach (IHardware h in cputer.Hardware) {
            Debug.WriteLine(h.Name);
            foreach (ISensor sensor in h.Sensors) {
                String o = sensor.Identifier.ToString() + "; sensortype:" + sensor.SensorType.ToString() + " val=" + sensor.Value.ToString();
                Debug.WriteLine(o);
                if (sensor.SensorType == SensorType.Temperature)
                    count++;
            }
        }

        // Init array
        _sensors = new ISensor[count];
        // Resets so the second pass fills from slot 0. Its filter must match the first pass, or
        // the array overflows or keeps null slots.
        count = 0;
        foreach (IHardware h in cputer.Hardware) {
            Debug.WriteLine(h.Name);
            foreach (ISensor sensor in h.Sensors)
            {
                String o = sensor.Identifier.ToString() + "; sensortype:" + sensor.SensorType.ToString() + " val=" + sensor.Value.ToString();
                Debug.WriteLine(o);
                if (sensor.SensorType == SensorType.Temperature) {
                    _sensors[count] = sensor;
                    count++;
                }
            }
        }
    }

}
