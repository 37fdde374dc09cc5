/*
 * Converts 16 GUID bytes, in the order Guid.ToByteArray produces, into the 32 lowercase hex digits
 * that Guid.ToString("N") gives, either as a string or written straight to a BinaryWriter. The
 * first three groups are stored little-endian, so their bytes are read back to front, and the last
 * eight bytes are read in order. Both paths share HexToCharByte for each four-bit digit and reject
 * input that is not exactly 16 bytes.
 */
using System;
using System.IO;
using System.Text;

namespace Gardalia.Objects {
    /// <summary>
    /// Extensions to help performance enhancements
    /// </summary>
    public static class Extensions {

        /// <summary>
        /// Writes the same layout BinaryWriter.Write(string) would give for the 32-character text,
        /// so BinaryReader.ReadString can read it back, without building a string first.
        /// </summary>
        public static void WriteGuid(this BinaryWriter writer, byte[] guidBytes) {
            if (guidBytes == null || guidBytes.Length != 16)
                throw new ArgumentException("Bytes must be an array of 16 bytes", nameof(guidBytes));

            // Length prefix: ReadString reads the length as a 7-bit encoded integer, and 32 fits
            // in one byte.
            writer.Write((byte)32);
            // Each Write(byte) emits one raw byte; the high nibble comes first, so byte 0x3C
            // yields '3' then 'c'.
            writer.Write(HexToCharByte(guidBytes[3] >> 4));
            writer.Write(HexToCharByte(guidBytes[3]));
            writer.Write(HexToCharByte(guidBytes[2] >> 4));
            writer.Write(HexToCharByte(guidBytes[2]));
            writer.Write(HexToCharByte(guidBytes[1] >> 4));
            writer.Write(HexToCharByte(guidBytes[1]));
            writer.Write(HexToCharByte(guidBytes[0] >> 4));
            writer.Write(HexToCharByte(guidBytes[0]));
            writer.Write(HexToCharByte(guidBytes[5] >> 4));
            writer.Write(HexToCharByte(guidBytes[5]));
            writer.Write(HexToCharByte(guidBytes[4] >> 4));
            writer.Write(HexToCharByte(guidBytes[4]));
            writer.Write(HexToCharByte(guidBytes[7] >> 4));
            writer.Write(HexToCharByte(guidBytes[7]));
            writer.Write(HexToCharByte(guidBytes[6] >> 4));
            writer.Write(HexToCharByte(guidBytes[6]));
            writer.Write(HexToCharByte(guidBytes[8] >> 4));
            writer.Write(HexToCharByte(guidBytes[8]));
            writer.Write(HexToCharByte(guidBytes[9] >> 4));
            writer.Write(HexToCharByte(guidBytes[9]));
            writer.Write(HexToCharByte(guidBytes[10] >> 4));
            writer.Write(HexToCharByte(guidBytes[10]));
            writer.Write(HexToCharByte(guidBytes[11] >> 4));
            writer.Write(HexToCharByte(guidBytes[11]));
            writer.Write(HexToCharByte(guidBytes[12] >> 4));
            writer.Write(HexToCharByte(guidBytes[12]));
            writer.Write(HexToCharByte(guidBytes[13] >> 4));
            writer.Write(HexToCharByte(guidBytes[13]));
            writer.Write(HexToCharByte(guidBytes[14] >> 4));
            writer.Write(HexToCharByte(guidBytes[14]));
            writer.Write(HexToCharByte(guidBytes[15] >> 4));
            writer.Write(HexToCharByte(guidBytes[15]));
        }

        public static string ToGuidString(this byte[] guidBytes) {
            if (guidBytes == null || guidBytes.Length != 16)
                throw new ArgumentException("Bytes must be an array of 16 bytes", nameof(guidBytes));

            // Two hex digits per input byte.
            byte[] guidChars = new byte[32];

            int i = 0;
            // Example: for 00112233-4455-6677-8899-aabbccddeeff the bytes are 33 22 11 00 55 44 77
            // 66 88 99 aa bb cc dd ee ff, so reading indexes 3, 2, 1, 0 gives 00112233.
            guidChars[i++] = HexToCharByte(guidBytes[3] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[3]);
            guidChars[i++] = HexToCharByte(guidBytes[2] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[2]);
            guidChars[i++] = HexToCharByte(guidBytes[1] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[1]);
            guidChars[i++] = HexToCharByte(guidBytes[0] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[0]);
            guidChars[i++] = HexToCharByte(guidBytes[5] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[5]);
            guidChars[i++] = HexToCharByte(guidBytes[4] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[4]);
            guidChars[i++] = HexToCharByte(guidBytes[7] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[7]);
            guidChars[i++] = HexToCharByte(guidBytes[6] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[6]);
            guidChars[i++] = HexToCharByte(guidBytes[8] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[8]);
            guidChars[i++] = HexToCharByte(guidBytes[9] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[9]);
            guidChars[i++] = HexToCharByte(guidBytes[10] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[10]);
            guidChars[i++] = HexToCharByte(guidBytes[11] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[11]);
            guidChars[i++] = HexToCharByte(guidBytes[12] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[12]);
            guidChars[i++] = HexToCharByte(guidBytes[13] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[13]);
            guidChars[i++] = HexToCharByte(guidBytes[14] >> 4);
            guidChars[i++] = HexToCharByte(guidBytes[14]);
            guidChars[i++] = HexToCharByte(guidBytes[15] >> 4);
            guidChars[i] = HexToCharByte(guidBytes[15]);

            // Every byte is an ASCII digit or letter, so UTF-8 decoding maps each one to one
            // character.
            return Encoding.UTF8.GetString(guidChars);
        }

        private static byte HexToCharByte(int hexByte) {
            // Masking keeps only the low four bits, which lets callers pass a whole byte for the
            // low digit or a shifted byte for the high one.
            hexByte = hexByte & 0xF;
            unchecked {
                // Values 0 to 9 map to '0'..'9' and 10 to 15 map to 'a'..'f'; for example, 11
                // becomes 11 - 10 + 97 = 98, which is 'b'.
                if (hexByte <= 9)
                    return (byte)(hexByte + (byte)'0');
                else
                    return (byte)(hexByte - 10 + (byte)'a');
            }
        }
    }
}
