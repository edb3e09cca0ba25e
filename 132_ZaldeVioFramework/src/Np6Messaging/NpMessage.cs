/*
 * Holds a command code, optional param and payload byte arrays, and a destination. It can also
 * give the arrays back with one extra zero byte appended. Command and UCommand always hold the
 * same 16 bits, so either reading of the code is available. The two suppression flags are the only
 * mutable state, and they control what ParamEx and PayloadEx return.
 */
using System;

namespace ZaldeVio.Framework.Np6Messaging
{
    /// <summary>
    /// An untyped message which is the equivalent to an 6NET-type message.
    /// </summary>
    [Serializable]
    public class NpMessage
    {
        [Obsolete("Use ushort constructor instead.")]
        public NpMessage(short command, byte[] param = null, byte[] payload = null, string destination = null)
            : this(param, payload, destination)
        {
            // Negative codes are rejected, so a value given here always equals its unsigned form
            // in UCommand.
            if (command < 0)
            {
                throw new ArgumentOutOfRangeException("command");
            }

            Command = command;
            UCommand = (ushort)command;
        }

        public NpMessage(ushort command, byte[] param = null, byte[] payload = null, string destination = null)
            : this(param, payload, destination)
        {
            // The cast wraps values above 32767: 40000 becomes -25536 in Command, while UCommand
            // keeps 40000.
            Command = (short)command;
            UCommand = command;
        }

        private NpMessage(byte[] param, byte[] payload, string destination)
        {
            Param = param;
            Payload = payload;
            Destination = destination;
        }

        public byte[] Payload { get; }

        [Obsolete("Use UCommand property instead.")]
        public short Command { get; }

        public ushort UCommand { get; }

        public byte[] Param { get; }

        public string Destination { get; }

        public bool PayloadTerminationByteSuppressed
        {
            get;
            set;
        }

        public bool ParamTerminationByteSuppressed
        {
            get;
            set;
        }

        /// <summary>
        /// When the flag is set, a new array one byte longer is returned on each access. When it is
        /// clear, the stored array itself is returned.
        /// </summary>
        public byte[] ParamEx => ParamTerminationByteSuppressed ? GetBytesWithTerminationByte(Param) : Param;

        public byte[] PayloadEx => PayloadTerminationByteSuppressed ? GetBytesWithTerminationByte(Payload) : Payload;

        private static byte[] GetBytesWithTerminationByte(byte[] bytes)
        {
            // A null array becomes a single zero byte, so the Ex properties return a non-null
            // array whenever the flag is set.
            if (bytes == null)
            {
                return new byte[1];
            }

            int origLength = bytes.Length;
            // The new array starts zero-filled, so copying the original into it leaves the last
            // byte 0: {1, 2} becomes {1, 2, 0}.
            var result = new byte[origLength + 1];

            // source array, source index, destination array, destination index, length

            Buffer.BlockCopy(bytes, 0, result, 0, origLength);

            return result;
        }
    }
}
