/*
 * Encrypts and decrypts files and in-memory data with Rijndael. Key bytes come from the UTF-16
 * encoding of a key string, and every method uses the same fixed initialization vector. Encryption
 * and decryption each come in a file-to-file form and a memory-stream form; data can be decrypted
 * by either form as long as the same key string is used. The file-to-file decryption reads in
 * chunks, can be cancelled through a flag, and reports progress to FirmwareUpdate within a percent
 * range the caller gives.
 */
using System.Security.Cryptography;
using System.IO;
using System;
using Cylavel.Library;

namespace Cylavel.Library
{
    public class FileEncryption
    {
        //if you change the encryption key you must delete all stored
        //configurations. Configurations will not load due to different key
        public const string ENCRYPTION_KEY = "KEY_HERE";
        /// <summary>
        /// Its UTF-16 bytes form the IV, which must match the algorithm's 16-byte default block
        /// size, so this string must stay 8 characters long.
        /// </summary>
        const string INITIALIZATION_VECTOR = "IV__HERE";

        /// <summary>
        /// Size of each read in the chunked decryption, so progress is reported about once per 32
        /// KiB of ciphertext.
        /// </summary>
        const int CHUNK_SIZE = 32768;

        /// <summary>
        /// Returns false instead of throwing on any failure; the output file may by then already
        /// exist, empty or partly written.
        /// </summary>
        public static bool EncryptFile(string inputFile, string outputFile, string encryptionKey)
        {
            bool success = false;

            FileStream fsIn = null;
            FileStream fsOut = null;
            CryptoStream cs = null;

            try
            {
                var uEncode = new System.Text.UnicodeEncoding();
                // UnicodeEncoding yields two bytes per character, so the key string must be 8, 12
                // or 16 characters to give a valid 16-, 24- or 32-byte Rijndael key. Any other
                // length makes CreateEncryptor throw, which the catch turns into false.
                byte[] keyBytes = uEncode.GetBytes(encryptionKey);
                byte[] ivBytes = uEncode.GetBytes(INITIALIZATION_VECTOR);

                fsIn = new FileStream(inputFile, FileMode.Open);
                fsOut = new FileStream(outputFile, FileMode.Create);

                var RMCrypto = new RijndaelManaged();

                // RijndaelManaged defaults to CBC with PKCS7 padding, so output is the input
                // rounded up to the next multiple of 16 bytes: 100 bytes become 112, and 96 also
                // become 112.
                cs = new CryptoStream(fsOut, RMCrypto.CreateEncryptor(keyBytes, ivBytes), CryptoStreamMode.Write);

                int data;
                // The final padded block is only produced when cs is closed.
                while ((data = fsIn.ReadByte()) != -1)
                {
                    cs.WriteByte((byte)data);
                }

                success = true;
            }
            catch
            {
                success = false;
            }
            finally
            {
                // cs is closed first so its final block is flushed into fsOut before the file is
                // closed.
                if (cs != null)
                {
                    cs.Close();
                }
                if (fsOut != null)
                {
                    fsOut.Close();
                }
                if (fsIn != null)
                {
                    fsIn.Close();
                }
            }

            return success;
        }

        /// <summary>
        /// Encrypts the whole buffer regardless of input's Position, since ToArray copies all bytes
        /// written to it; failures return false.
        /// </summary>
        public static bool EncryptFile(MemoryStream input, string outputFile, string encryptionKey)
        {
            bool success = false;

            try
            {
                var uEncode = new System.Text.UnicodeEncoding();
                var RMCrypto = new RijndaelManaged();
                ICryptoTransform encryptor = RMCrypto.CreateEncryptor(uEncode.GetBytes(encryptionKey), uEncode.GetBytes(INITIALIZATION_VECTOR));
                byte[] data = input.ToArray();

                // The using blocks dispose cs before fsOut, so the final padded block is written
                // before the file closes.
                using (FileStream fsOut = new FileStream(outputFile, FileMode.Create))
                using (CryptoStream cs = new CryptoStream(fsOut, encryptor, CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                }
                success = true;
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// No exceptions are caught, so a bad key length or a padding error reaches the caller. The
        /// returned stream is left positioned at its end after CopyTo, so a reader must rewind it
        /// first.
        /// </summary>
        public static MemoryStream DecryptFile(MemoryStream input, string decryptionKey)
        {
            var uEncode = new System.Text.UnicodeEncoding();
            var RMCrypto = new RijndaelManaged();
            MemoryStream output = new MemoryStream();

            using (CryptoStream cs = new CryptoStream(new MemoryStream(input.ToArray()), RMCrypto.CreateDecryptor(uEncode.GetBytes(decryptionKey), uEncode.GetBytes(INITIALIZATION_VECTOR)), CryptoStreamMode.Read))
            {
                cs.CopyTo(output);
            }

            return output;
        }

        /// <summary>
        /// Returns false on any exception or when cancelFlag is set. Because cancelFlag is passed
        /// by reference, the loop sees a change the caller makes to that variable while decryption
        /// runs, checking it before each chunk.
        /// </summary>
        public static bool DecryptFile(string inputFile, string outputFile, string decryptionKey, ref bool cancelFlag, int startPercent, int endPercent)
        {
            bool success = false;

            FileStream fsIn = null;
            FileStream fsOut = null;
            CryptoStream cs = null;

            try
            {
                var uEncode = new System.Text.UnicodeEncoding();
                byte[] keyBytes = uEncode.GetBytes(decryptionKey);
                byte[] ivBytes = uEncode.GetBytes(INITIALIZATION_VECTOR);

                fsIn = new FileStream(inputFile, FileMode.Open);
                fsOut = new FileStream(outputFile, FileMode.Create);

                var RMCrypto = new RijndaelManaged();

                cs = new CryptoStream(fsIn, RMCrypto.CreateDecryptor(keyBytes, ivBytes), CryptoStreamMode.Read);

                // Progress is measured against the ciphertext length. The plaintext is 1 to 16
                // bytes shorter because of padding, so doneSize does not reach totSize and the
                // loop ends when the byte-by-byte branch hits end of stream.
                ulong totSize = (ulong)fsIn.Length;
                ulong doneSize = 0;

                ulong sizeLeft, sizeToRead, sizeToWrite;
                int data;
                byte[] buffer = new byte[CHUNK_SIZE];

                bool done = false;
                while (!done && !cancelFlag)
                {
                    sizeLeft = totSize - doneSize;
                    // Example: for a 40000-byte file, the first pass asks cs.Read for 32768 bytes.
                    // If it returns all of them, sizeLeft becomes 7232 and the rest goes through
                    // the byte loop until ReadByte returns -1.
                    sizeToRead = (sizeLeft > CHUNK_SIZE) ? CHUNK_SIZE : sizeLeft;
                    sizeToWrite = 0;

                    if (sizeToRead > 0)
                    {
                        //.NET CF cs.Read() is not working as expected so as a workaround, just loop byte by byte.
                        if (sizeLeft <= CHUNK_SIZE)
                        {
                            for (ulong i = 0; i < sizeToRead; i++)
                            {
                                data = cs.ReadByte();
                                if (data == -1)
                                {
                                    done = true;
                                }
                                else
                                {
                                    buffer[i] = (byte)data;
                                    sizeToWrite++;
                                }
                            }
                        }
                        else
                        {
                            // Read may return fewer bytes than asked; only the count actually read
                            // is written and added to doneSize.
                            sizeToWrite = (ulong)cs.Read(buffer, 0, (int)sizeToRead);
                        }
                    }

                    if (sizeToWrite > 0)
                    {
                        fsOut.Write(buffer, 0, (int)sizeToWrite);

                        doneSize += sizeToWrite;
                        // Example with start 10, end 50 and 32768 of 40000 bytes done: 0.8192
                        // times 40 is 32.77, truncated to 32, giving 42.
                        var progress = startPercent + (int)((float)((float)doneSize / (float)totSize) * (endPercent - startPercent));
                        FirmwareUpdate.SetProgressPercent(progress);
                        if (doneSize == totSize)
                        {
                            done = true;
                        }
                    }
                }
                // endPercent is reported even after cancellation, so when no exception occurs the
                // progress always ends at the top of the range.
                var finalProgress = endPercent;
                FirmwareUpdate.SetProgressPercent(finalProgress);
                success = cancelFlag ? false : true;

            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (cs != null)
                {
                    cs.Close();
                }
                if (fsIn != null)
                {
                    fsIn.Close();
                }
                if (fsOut != null)
                {
                    fsOut.Close();
                }
            }

            return success;
        }

    }
}
