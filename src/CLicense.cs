/*
 * Derives a device-specific license code and checks a user-entered code against it. GetDeviceID
 * reads the hardware ID through a kernel I/O control call, folds two byte ranges of the result
 * into 8 bytes and formats them as dash-separated hex. GenerateSerialNumber hashes that text with
 * SHA-1 and reduces the hash to four 16-bit values. Success parses the entered code and compares
 * it with those four values.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Cryptography;

namespace Pocket_Seller
{
   public class CLicense
   {
      private const int ERROR_NOT_SUPPORTED = 50;
      private const int ERROR_INSUFFICIENT_BUFFER = 122;
      private static int METHOD_BUFFERED = 0;
      private static int FILE_ANY_ACCESS = 0;
      private static int FILE_DEVICE_HAL = 0x00000101;
      /// <summary>
      /// Packs device type, access, function and method into one control code: 0x101&lt;&lt;16 |
      /// 21&lt;&lt;2 gives 0x01010054.
      /// </summary>
      private static int IOCTL_HAL_GET_DEVICEID = (((FILE_DEVICE_HAL) << 16) | ((FILE_ANY_ACCESS) << 14) | ((21) << 2) | (METHOD_BUFFERED));

      [DllImport("coredll.dll", SetLastError = true)]
      static extern bool KernelIoControl(
      int dwIoControlCode,
      IntPtr lpInBuf,
      int nInBufSize,
      byte[] lpOutBuf,
      int nOutBufSize,
      ref int lpBytesReturned);

      public static string GetDeviceID()
      {
         byte[] outbuff = new byte[20];
         int bytesReturned;
         bool gotDeviceId = false;
         // Loop around until the call succeeds if the buffer is too small
         int outbuffSize = outbuff.Length;
         // The first four bytes of the output buffer carry its own size, so the call knows how
         // much room it has.
         BitConverter.GetBytes(outbuffSize).CopyTo(outbuff, 0);

         bytesReturned = 0;
         while (!gotDeviceId)
         {
            if (KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0,
               outbuff, outbuffSize, ref bytesReturned) == true)
            {
               gotDeviceId = true;
            }
            else
            {
               int err = Marshal.GetLastWin32Error();
               switch (err)
               {
                  case ERROR_NOT_SUPPORTED:
                     break;
                  case ERROR_INSUFFICIENT_BUFFER:
                     // On a too-small buffer the call leaves the needed size in the first four
                     // bytes, so a new buffer of that size is made and the size is stamped into it
                     // again before retrying.
                     outbuffSize = BitConverter.ToInt32(outbuff, 0);
                     outbuff = new byte[outbuffSize];
                     BitConverter.GetBytes(outbuffSize).CopyTo(outbuff, 0);
                     break;
                  default:
                     break;
               }
            }
         }
         // Fields at byte offsets 4, 8, 12 and 16 give the start and length of two byte ranges
         // within the returned buffer.
         int dwPreset = BitConverter.ToInt32(outbuff, 4);
         int dwPresetSize = BitConverter.ToInt32(outbuff, 8);
         int dwPostset = BitConverter.ToInt32(outbuff, 12);
         int dwPostsetSize = BitConverter.ToInt32(outbuff, 16);
         byte[] SerialNumberData = new byte[8];

         // Each byte at index i is added to slot j-1 for every j from 1 to 8 that divides i, so
         // index 12 feeds slots 0, 1, 2, 3 and 5. Byte sums wrap modulo 256.
         for (int i = dwPreset; i < dwPreset + dwPresetSize; i++)
         {
            for (int j = 1; j < 9; j++)
            {
               if (i % j == 0)
               {
                  SerialNumberData[j - 1] += outbuff[i];
               }
            }
         }
         for (int i = dwPostset; i < dwPostset + dwPostsetSize; i++)
         {
            for (int j = 1; j < 9; j++)
            {
               if (i % j == 0)
               {
                  SerialNumberData[j - 1] += outbuff[i];
               }
            }
         }
         StringBuilder SerialNumber = new StringBuilder();
         for (int i = 0; i < SerialNumberData.Length; i++)
            SerialNumber.Append(String.Format("{0:X2}{1:X2}-", SerialNumberData[i], SerialNumberData[++i]));
         SerialNumber.Remove(SerialNumber.Length - 1, 1); // deleting unnecessary  - at the end of SerialNumber
         return SerialNumber.ToString();
      }

      public static string GetSerial()
      {
         return GetDeviceID();
      }
      public static bool Success(string nrSeryjny)
      {
         bool decision = false;
         try
         {
            string[] stringDividedByDashes;
            stringDividedByDashes = nrSeryjny.Split(new char[] { '-' });
            // A code with any other number of parts, or a part that fails hex parsing (caught
            // below), yields false.
            if (stringDividedByDashes.Length == 4)
            {
               ushort[] serial = GenerateSerialNumber(GetSerial());
               ushort[] licenseQuery = new ushort[4];
               for (int i = 0; i < 4; i++)
               {
                  licenseQuery[i] = UInt16.Parse(stringDividedByDashes[i], System.Globalization.NumberStyles.HexNumber);
                  if (serial[i] != licenseQuery[i])
                  {
                     return false;
                  }
               }
               decision = true;
            }
         }
         catch { };
         return decision;
      }
      public static byte[] GenerateHash(byte[] data)
      {
         SHA1 sha1 = new SHA1CryptoServiceProvider();
         // Compute the hash of the data.
         return sha1.ComputeHash(data);
      }
      private static ushort CorrectNumber(ushort incorrectNumber)
      {
         ushort multip = incorrectNumber;
         // Doubles until the value reaches 0x1000, so 0x0123 becomes 0x1230 after four shifts.
         while (multip < 0x1000)
         {
            multip <<= 1;
         }
         return multip;
      }
      private static byte[] StringToByteArray(string s)
      {
         // Code page 0 selects the system default ANSI encoding.
         Encoding winEncoding = Encoding.GetEncoding(0);
         return winEncoding.GetBytes(s);
      }
      
      public static ushort[] GenerateSerialNumber(string licenseNumberStringRepresentation)
      {
         byte[] source = StringToByteArray(licenseNumberStringRepresentation);
         byte[] hash = GenerateHash(source);
         ushort[] returnedLicense = new ushort[4];
         // SHA-1 gives 20 bytes, so the loop runs four times (i = 0, 5, 10, 15), and each value is
         // the sum of 5 bytes.
         for (int i = 0; i != hash.Length; i += 5)
         {
            returnedLicense[i / 5] = (ushort)(hash[i] + hash[i + 1] + hash[i + 2] + hash[i + 3] + hash[i + 4]);
         }
         // Five bytes sum to at most 1275 (0x4FB), which is always below 0x1000, so each value
         // goes through CorrectNumber.
         for (int i = 0; i != returnedLicense.Length; i++)
         {
            if (returnedLicense[i] < 0x1000)
            {
               returnedLicense[i] = CorrectNumber(returnedLicense[i]);
            }
         }
         return returnedLicense;
      }
   }
}
