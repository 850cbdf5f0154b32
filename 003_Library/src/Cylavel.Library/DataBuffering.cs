/*
 * Writes values into a byte array and reads them back, each call moving a shared position that is
 * passed by reference. Calls can be chained in a fixed order: each write leaves nIndex just past
 * its bytes, and reading in the same order with the same methods recovers the values. Integers and
 * floats are written least significant byte first. Strings take two bytes per character and end
 * with a two-byte zero. Lists of doubles are a two-byte count followed by four-byte floats. The
 * write methods do no bounds checks, so the caller must size the buffer.
 */
using System;
using System.Collections.Generic;

namespace Cylavel.Library {
    public class DataBuffering {
        /// <summary>
        /// Both fields sit at offset 0, so storing a float in FloatValue and reading UInt32Bits
        /// gives its raw IEEE 754 bit pattern without any numeric conversion.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
        private struct FloatAndUIntUnion {
            [System.Runtime.InteropServices.FieldOffset(0)]
            public UInt32 UInt32Bits;
            [System.Runtime.InteropServices.FieldOffset(0)]
            public Single FloatValue;
        }

        #region Static Methods

        /// <summary>
        /// Writes one byte, 1 for true and 0 for false, and advances nIndex by 1.
        /// </summary>
        public static void FillBufferWithBool( ref byte[] buffer, ref int nIndex, bool bValue ) {
            short nValue = (short)(bValue ? 1 : 0);
            buffer[nIndex++] = (byte)nValue;
        }

        /// <summary>
        /// Only the low 8 bits of the char are kept, so a char above 255 loses its high byte.
        /// </summary>
        public static void FillBufferWithInt1( ref byte[] buffer, ref int nIndex, char nValue) {
            buffer[nIndex++] = (byte)nValue;
        }

        /// <summary>
        /// Writes the low byte and then the high byte: 0x1234 becomes 34 12, and nIndex advances by
        /// 2.
        /// </summary>
        public static void FillBufferWithInt2( ref byte[] buffer, ref int nIndex, short nValue) {
            buffer[nIndex++] = (byte)nValue;
            buffer[nIndex++] = (byte)(nValue >> 8);
        }

        /// <summary>
        /// Writes 0x12345678 as 78 56 34 12 and advances nIndex by 4.
        /// </summary>
        public static void FillBufferWithInt4( ref byte[] buffer, ref int nIndex, int nValue) {
            buffer[nIndex++] = (byte)nValue;
            buffer[nIndex++] = (byte)(nValue >> 8);
            buffer[nIndex++] = (byte)(nValue >> 16);
            buffer[nIndex++] = (byte)(nValue >> 24);
        }

        /// <summary>
        /// Writes the float's bit pattern in the same order as FillBufferWithInt4: 1.0f has bits
        /// 0x3F800000 and becomes 00 00 80 3F.
        /// </summary>
        public static void FillBufferWithFloat( ref byte[] buffer, ref int nIndex, float fValue) {
            DataBuffering.FloatAndUIntUnion floatAndIntUnion;
            floatAndIntUnion = new DataBuffering.FloatAndUIntUnion();
            floatAndIntUnion.FloatValue = fValue;
            UInt32 nValue = floatAndIntUnion.UInt32Bits;
            buffer[nIndex++] = (byte)nValue;
            buffer[nIndex++] = (byte)(nValue >> 8);
            buffer[nIndex++] = (byte)(nValue >> 16);
            buffer[nIndex++] = (byte)(nValue >> 24);
        }

        /// <summary>
        /// Each character keeps only its low byte, followed by a zero byte, and two zero bytes end
        /// the string. "AB" becomes 41 00 42 00 00 00, so nIndex advances by (length + 1) * 2 = 6.
        /// </summary>
        public static void FillBufferWithString( ref byte[] buffer, ref int nIndex, String strValue) {
            char ch;
            
            for (int nCount = 0; nCount < strValue.Length; nCount++) {
                ch = strValue[nCount];
                buffer[nIndex++] = (byte)ch;
                buffer[nIndex++] = 0;
            }
            buffer[nIndex++] = 0;
            buffer[nIndex++] = 0;
        }

        /// <summary>
        /// The values are narrowed to float, so precision beyond single precision is lost. The
        /// count is cast to short, which limits how many values the prefix can describe.
        /// </summary>
        public static void FillBufferWithListOfDouble( ref byte[] buffer, ref int nIndex, double[] arrayOfDouble ) {
            FillBufferWithInt2(ref buffer, ref nIndex, (short)arrayOfDouble.Length);
            float fValue;
            for (int nCount = 0; nCount < arrayOfDouble.Length; nCount++) {
                fValue = (float)arrayOfDouble[nCount];
                FillBufferWithFloat(ref buffer, ref nIndex, fValue);;
            }
        }

        /// <summary>
        /// BitConverter.ToBoolean returns true for any nonzero byte, so values other than 0 and 1
        /// still read as true.
        /// </summary>
        public static bool GetBoolFromBuffer( ref byte[] buffer, ref int nIndex ) {
            bool bValue = BitConverter.ToBoolean(buffer, nIndex);
            nIndex += 1;
            return bValue;
        }

        /// <summary>
        /// Returns the byte as an unsigned value from 0 to 255.
        /// </summary>
        public static int GetInt1FromBuffer( ref byte[] buffer, ref int nIndex) {
            byte bValue = buffer[nIndex];
            nIndex += 1;
            return bValue;
        }

        /// <summary>
        /// The short is sign-extended into the int, so the bytes FF FF read back as -1 rather than
        /// 65535. BitConverter follows the machine's byte order.
        /// </summary>
        public static int GetInt2FromBuffer( ref byte[] buffer, ref int nIndex) {
            short nValue = BitConverter.ToInt16(buffer, nIndex);
            nIndex += 2;
            return nValue;
        }

        /// <summary>
        /// Reads four bytes through BitConverter and advances nIndex by 4.
        /// </summary>
        public static int GetInt4FromBuffer( ref byte[] buffer, ref int nIndex) {
            int nValue = BitConverter.ToInt32(buffer, nIndex);
            nIndex += 4;
            return nValue;
        }

        public static float GetFloatFromBuffer( ref byte[] buffer, ref int nIndex) {
            float fValue = BitConverter.ToSingle(buffer, nIndex);
            nIndex += 4;
            return fValue;
        }

        /// <summary>
        /// Scans the low byte of each two-byte character until it finds a zero. For 41 00 42 00 00
        /// 00 it counts 2 characters.
        /// </summary>
        public static string GetStringFromBuffer( ref byte[] buffer, ref int nIndex) {
            string strValue = "";
            //Important!!! Every char is encoded onto 2 bytes
            int charStringLength = 0;

            for (int nOffSet = 0; nOffSet < buffer.Length; nOffSet += 2) {
                if (buffer[nIndex + nOffSet] == 0) {
                    break;
                } else {
                    ++charStringLength;
                    strValue += (char)(buffer[nIndex + nOffSet]);
                }
            }

            // The characters are rebuilt by copying charStringLength * 2 raw bytes into a char
            // array, so each pair of bytes forms one UTF-16 character. The strValue built in the
            // loop above is replaced here.
            char[] tempString = new char[charStringLength];
            Buffer.BlockCopy( buffer, nIndex, tempString, 0, charStringLength*2);
            strValue = new string(tempString);
            // Skips the characters and the two-byte terminator. For "AB" that is (2 + 1) * 2 = 6.
            nIndex += (strValue.Length + 1) * 2;

            return strValue;
        }

        /// <summary>
        /// Reads the two-byte count written by FillBufferWithListOfDouble, then that many four-byte
        /// floats, and widens each one to double.
        /// </summary>
        public static List<double> GetListOfDoubleFromBuffer( ref byte[] buffer, ref int nIndex) {
            int arrayLength = GetInt2FromBuffer(ref buffer, ref nIndex);
            float fValue;
            List<double> listOfDouble = new List<double>( arrayLength );
            for (int nCount = 0; nCount < arrayLength; nCount++) {
                fValue = BitConverter.ToSingle(buffer, nIndex);
                listOfDouble.Add( fValue );
                nIndex += 4;
            }
            return listOfDouble;
        }

        /// <summary>
        /// Stops after maxLength characters even when no zero has been reached yet.
        /// </summary>
        public static String GetStringFromBuffer(ref byte[] buffer, ref int nIndex, int maxLength) {
            string strValue = "";
            int charStringLength = 0;
            for (int nOffSet = 0; nOffSet < buffer.Length; nOffSet += 2) {
                if ((maxLength <= charStringLength) || (buffer[nIndex + nOffSet] == 0)) {
                    break;
                } else {
                    ++charStringLength;
                    strValue += (char)(buffer[nIndex + nOffSet]);
                }
            }

            char[] tempString = new char[charStringLength];
            Buffer.BlockCopy(buffer, nIndex, tempString, 0, charStringLength * 2);
            strValue = new string(tempString);
            // nIndex still advances by (length + 1) * 2, as if a terminator followed. With
            // maxLength 2 on "ABC", it moves 6 bytes and lands in the middle of the third
            // character.
            nIndex += (strValue.Length + 1) * 2;

            return strValue;
        }
        #endregion
    }
}
