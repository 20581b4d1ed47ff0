// Stands in for the OpenHardwareMonitorLib package: reads CPU temperatures from Linux hwmon.
using System;
using System.IO;
using System.Linq;

namespace OpenHardwareMonitor.Hardware
{
    public interface ISettings
    {
        void Remove(string name);
        bool Contains(string name);
        void SetValue(string name, string value);
        string GetValue(string name, string value);
    }

    public interface IVisitor
    {
        void VisitComputer(IComputer computer);
        void VisitHardware(IHardware hardware);
        void VisitSensor(ISensor sensor);
        void VisitParameter(IParameter parameter);
    }

    public interface IParameter { }

    public interface IComputer
    {
        void Traverse(IVisitor visitor);
    }

    public interface IHardware
    {
        string Name { get; }
        ISensor[] Sensors { get; }
        IHardware[] SubHardware { get; }
        void Update();
        void Accept(IVisitor visitor);
    }

    public interface ISensor
    {
        string Identifier { get; }
        SensorType SensorType { get; }
        float? Value { get; }
    }

    /// <summary>
    /// Only Temperature is defined here, unlike the library's SensorType, which has many kinds.
    /// </summary>
    public enum SensorType { Temperature }

    public class Computer : IComputer
    {
        static readonly string[] cpuDrivers = { "coretemp", "k10temp", "cpu_thermal" };

        /// <summary>
        /// The settings are ignored in this stub, while the library's Computer passes them on to
        /// its hardware.
        /// </summary>
        public Computer(ISettings settings) { }

        /// <summary>
        /// Changing CPUEnabled after Open does nothing here; in the library it adds or removes the
        /// CPU hardware.
        /// </summary>
        public bool CPUEnabled { get; set; }
        public IHardware[] Hardware { get; private set; } = new IHardware[0];

        public void Open()
        {
            string root = Environment.GetEnvironmentVariable("HWMON_ROOT") ?? "/sys/class/hwmon";
            if (CPUEnabled && Directory.Exists(root))
                Hardware = Directory.GetDirectories(root).OrderBy(d => d, StringComparer.Ordinal)
                    .Select(d => new Hwmon(d)).Where(h => cpuDrivers.Contains(h.Name)).ToArray();
        }

        public string GetReport()
        {
            return string.Concat(Hardware.Select(h => h.Name + "\n"
                + string.Concat(h.Sensors.Select(s => "  " + s.Identifier + " = " + s.Value + "\n"))));
        }

        public void Accept(IVisitor visitor) { visitor.VisitComputer(this); }

        public void Traverse(IVisitor visitor)
        {
            foreach (IHardware h in Hardware)
                h.Accept(visitor);
        }
    }

    class Hwmon : IHardware
    {
        public Hwmon(string dir)
        {
            Name = File.ReadAllText(Path.Combine(dir, "name")).Trim();
            Sensors = Directory.GetFiles(dir, "temp*_input").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new Sensor { Identifier = f }).ToArray();
        }

        public string Name { get; }
        public ISensor[] Sensors { get; }
        public IHardware[] SubHardware { get; } = new IHardware[0];

        public void Update()
        {
            // hwmon reports millidegrees Celsius.
            foreach (Sensor s in Sensors)
                s.Value = int.Parse(File.ReadAllText(s.Identifier)) / 1000f;
        }

        public void Accept(IVisitor visitor) { visitor.VisitHardware(this); }
    }

    class Sensor : ISensor
    {
        public string Identifier { get; set; }
        public SensorType SensorType { get { return SensorType.Temperature; } }
        public float? Value { get; set; }
    }
}
