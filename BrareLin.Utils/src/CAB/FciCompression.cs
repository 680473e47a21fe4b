/*
 * Packs a compression type into the low four bits (MaskType). The LZX window, Quantum level and
 * Quantum memory fields sit in higher masked bit ranges, reached through their Shift values.
 */
using System;

namespace BrareLin.Utils.CAB
{
    [Flags]
    public enum FciCompression
    {
        MaskType = 15,
        None = 0,
        MsZip = 1,
        Quantum = 2,
        Lzx = 3,
        Bad = MaskType,
        MaskLzxWindow = 7936,
        LzxWindowLo = 3840,
        LzxWindowHi = 5376,
        ShiftLzxWindow = 8,
        MaskQuantumLevel = 240,
        QuantumLevelLo = 16,
        QuantumLevelHi = 112,
        ShiftQuantumLevel = 4,
        MaskQuantumMem = 7936,
        QuantumMemLo = 2560,
        QuantumMemHi = 5376,
        ShiftQuantumMem = 8,
        MaskReserved = 57344,
    }
}
