/*
 * Lays out a wire frame as byte 0 the id, byte 1 the source and the rest the content. One array
 * holds the frame, and the header properties read and write it in place. Content copies out, and
 * when the length changes it rebuilds the array. The static helpers read the header straight from
 * a frame and assume the two-byte minimum that IsValid checks.
 */
using System;

namespace Cylavel.Common.Messaging
{
    public class RawMessage
    {
        /// <summary>
        /// 0xFF marks an unknown id or source; source 0 is what the server stamps on messages it
        /// sends.
        /// </summary>
        public static readonly byte UnknownId = 0xFF;
        public static readonly byte UnknownSource = 0xFF;
        public static readonly byte ServerSource = 0;
        private byte[] raw;
        /// <summary>
        /// Yields the header-only frame [0xFF, 0xFF].
        /// </summary>
        public RawMessage()
            :this(new byte[] {UnknownId, UnknownSource})
        {
        }
        
        public RawMessage(byte[] msg)
        {
            // Goes through Payload, so frames under two bytes are rejected and the caller's array
            // is kept rather than copied.
            Payload = msg;
        }

        public RawMessage(byte id, byte source, byte[] content)
        {
            if(content != null)
            {
                // Example: id 3, source 1 and content {7, 8} give [3, 1, 7, 8].
                raw = new byte[2 + content.Length];
                Buffer.BlockCopy(content, 0, raw, 2, content.Length);
            }
            else
            {
                raw = new byte[2];
            }
            raw[0] = id;
            raw[1] = source;
        }

        public byte Id
        {
            get { return raw[0]; }
            set { raw[0] = value; }
        }

        /// <summary>
        /// Get or Set message source
        /// </summary>
        public byte Source {
            get { return raw[1]; }
            set { raw[1] = value; }
        }
        
        public byte[] Content
        {
            get
            {
                // A fresh copy; a header-only frame gives an empty array.
                byte[] cont = new byte[raw.Length - 2];
                Buffer.BlockCopy(raw, 2, cont, 0, cont.Length);
                return cont;
            }
            set
            {
                // Equal length writes in place; otherwise a new array with the header copied
                // replaces it, so an array obtained earlier from Payload no longer reflects the
                // message. Example: [3, 1, 7, 8] given {9} becomes [3, 1, 9].
                if (value.Length != raw.Length - 2)
                {
                    byte[] newArr = new byte[2 + value.Length];
                    newArr[0] = raw[0];
                    newArr[1] = raw[1];
                    raw = newArr;
                }
                Buffer.BlockCopy(value, 0, raw, 2, value.Length);
            }
        }

        public byte[] Payload
        {
            get
            {
                return raw;
            }
            set
            {
                if (value.Length < 2)
                    throw new ArgumentException("raw message length is too small!");
                raw = value;
            }
        }

        /// <summary>
        /// Get Message id
        /// </summary>
        public static byte GetId(byte[] msg)
        {
            // No length check here; callers are expected to use IsValid first.
            return msg[0];
        }

        public static byte GetSource(byte[] msg)
        {
            return msg[1];
        }

        public static bool IsValid(byte[] msg)
        {
            return (msg != null && msg.Length >= 2);
        }
    }
}
