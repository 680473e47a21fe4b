/*
 * Event data for DecryptEventHandler: the FdiDecryptType step and a byte array.
 */
using System;

namespace BrareLin.Utils.CAB
{
    public class FdiDecryptEventArgs : EventArgs
    {
        public FdiDecryptType FdiDecryptType { get; set; }

        public byte[] Data { get; set; }
    }
}
