using System;
using System.Security.Cryptography;

namespace Cylavel.Library
{
  class SimpleEncryption
  {
    public static Byte[] Encrypt(Byte[] b, Byte startingXORValue)
    {
      Byte cs = 0;
      Byte[] rb = new Byte[b.Length + 1]; //One larger for checksum

      Byte fb; //Clear Byte
      Byte sb; //Encrypted Byte
      Byte tb = startingXORValue; //Encryption Byte

      for (int i = 0; i < b.Length; ++i)
      {
        fb = b[i];
        sb = (Byte)(fb ^ tb);
        rb[i] = sb;

        cs = (Byte)(cs ^ sb);

        // Chain on the ciphertext byte, so Decrypt can rebuild each key byte from its input alone.
        tb = sb;
      }

      rb[b.Length] = cs; //Set last byte equal to checksum

      return rb;
    }

    public static Byte[] Decrypt(Byte[] b, Byte startingXORValue)
    {
      // Input must hold at least the checksum byte; an empty array gives a negative length and
      // throws.
      Byte[] rb = new Byte[b.Length - 1]; //One smaller due to checksum
      Byte cs = b[b.Length - 1];

      Byte fb; //Clear Byte
      Byte sb; //Encrypted Byte
      Byte tb = startingXORValue; //Encryption Byte

      Byte ns = 0;

      for (int i = 0; i < b.Length - 1; ++i)
      {
        sb = b[i];
        fb = (Byte)(sb ^ tb);
        ns = (Byte)(ns ^ sb);

        rb[i] = fb;

        // Must stay the ciphertext byte to match Encrypt.
        tb = sb;
      }

      return rb;
    }
  }
}
