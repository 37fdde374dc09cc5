using System;
using System.IO;
using System.Text;

namespace Gardalia.Objects {
    /// <summary>
    /// Extensions to help performance enhancements
    /// </summary>
    public static class Extensions {

        public static void WriteGuid(this BinaryWriter writer, byte[] guidBytes) {
            if (guidBytes == null || guidBytes.Length != 16)
                throw new ArgumentException($"Bytes must be an array of 16 bytes", nameof(guidBytes));

            writer.Write((byte)(32));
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
                throw new ArgumentException($"Bytes must be an array of 16 bytes", nameof(guidBytes));

            byte[] s_validGuidBytes = new byte[32];

            int i = 0;
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[3] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[3]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[2] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[2]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[1] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[1]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[0] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[0]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[5] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[5]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[4] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[4]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[7] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[7]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[6] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[6]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[8] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[8]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[9] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[9]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[10] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[10]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[11] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[11]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[12] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[12]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[13] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[13]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[14] >> 4);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[14]);
            s_validGuidBytes[i++] = HexToCharByte(guidBytes[15] >> 4);
            s_validGuidBytes[i] = HexToCharByte(guidBytes[15]);

            return Encoding.UTF8.GetString(s_validGuidBytes);
        }

        private static byte HexToCharByte(int hexByte) {
            hexByte = hexByte & 0xF;
            unchecked {
                if (hexByte <= 9)
                    return (byte)(hexByte + (byte)'0');
                else
                    return (byte)(hexByte - 10 + (byte)'a');
            }
        }
    }
}
