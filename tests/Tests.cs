/*
 * Builds fake hwmon device folders under a temporary root and points HWMON_ROOT at it. It then
 * checks which sensors OpenHardwareInterface exposes, when their readings change, and how strings
 * are copied into a std.g.
 */
using System;
using System.IO;
using Xunit;

public class Tests
{
    static string Device(string root, string dir, string name, params int[] inputs)
    {
        Directory.CreateDirectory(Path.Combine(root, dir));
        // The trailing newline matches how sysfs files read; the stub trims it before comparing
        // driver names.
        File.WriteAllText(Path.Combine(root, dir, "name"), name + "\n");
        for (int i = 0; i < inputs.Length; i++)
            File.WriteAllText(Path.Combine(root, dir, "temp" + (i + 1) + "_input"), inputs[i] + "\n");
        return Path.Combine(root, dir);
    }

    [Fact]
    public void ReadsCpuTemperatures()
    {
        string root = Directory.CreateTempSubdirectory().FullName;
        Device(root, "hwmon0", "coretemp", 41500, 43000);
        Device(root, "hwmon1", "nvme", 35850);
        string k10 = Device(root, "hwmon2", "k10temp", 50250);
        Environment.SetEnvironmentVariable("HWMON_ROOT", root);

        var ohi = new OpenHardwareInterface();
        // Three: coretemp's two inputs and k10temp's one, with the nvme device skipped.
        Assert.Equal(3, ohi.count());
        Assert.Equal(-1, ohi.temp(0));
        ohi.update();
        Assert.Equal(new[] { 41.5f, 43f, 50.25f }, new[] { ohi.temp(0), ohi.temp(1), ohi.temp(2) });
        // A new reading of 60000 shows up only after the next update, as 60.
        File.WriteAllText(Path.Combine(k10, "temp1_input"), "60000\n");
        Assert.Equal(50.25f, ohi.temp(2));
        ohi.update();
        Assert.Equal(60f, ohi.temp(2));
        Assert.Equal(-1, ohi.temp(3));
        Assert.Equal(-1, ohi.temp(-1));
        Assert.Equal(87, ohi.maxtemp(0));
    }

    [Fact]
    public unsafe void MarshalsStringIntoNativeString()
    {
        std.g s = new std.g();
        OpenHardwareInterface.MarshalString("41.5 C", &s);
        Assert.Equal(6u, s.count);
        Assert.Equal("41.5 C", new string(s.chars));
        // An empty string must still come back with a count of 0 and characters that read as
        // empty.
        OpenHardwareInterface.MarshalString("", &s);
        Assert.Equal(0u, s.count);
        Assert.Equal("", new string(s.chars));
    }
}
