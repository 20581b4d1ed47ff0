#:project ../src/OpenHardwareInterface.csproj
#:property AllowUnsafeBlocks=true
using System;

// The native caller's part: each line comes back through MarshalString into one std.g.
unsafe
{
    var ohi = new OpenHardwareInterface();
    std.g line = new std.g();
    ohi.update();
    for (int i = 0; i < ohi.count(); i++)
    {
        OpenHardwareInterface.MarshalString("sensor " + i + ": " + ohi.temp(i) + " C, max " + ohi.maxtemp(i) + " C", &line);
        Console.WriteLine(new string(line.chars, 0, (int)line.count));
    }
}
