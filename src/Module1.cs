using System;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// The native caller's string: its unmanaged characters and their count.
    /// </summary>
    unsafe struct g
    {
        public SByte* chars;
        public uint count;
    }
}

static class Module1
{
    /// <summary>
    /// Gives os its own null-terminated copy of the characters and frees what it held before.
    /// </summary>
    static public unsafe void dp(std.g* os, SByte* chars, uint count)
    {
        SByte* copy = (SByte*)Marshal.AllocHGlobal((int)count + 1);
        Buffer.MemoryCopy(chars, copy, count, count);
        copy[count] = 0;
        Marshal.FreeHGlobal((IntPtr)os->chars);
        os->chars = copy;
        os->count = count;
    }
}
