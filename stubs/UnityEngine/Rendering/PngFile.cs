// Stand-in helper for Unity's PNG encoding and decoding of image sizes (engine not available here; nothing is rendered).
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class PngFile
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] crcTable;

        // A blank image (all zero); channels 3 (RGB) or 4 (RGBA), 8 bits each.
        public static byte[] Encode(int width, int height, int channels)
        {
            byte[] raw = new byte[(width * channels + 1) * height];
            MemoryStream z = new MemoryStream();
            z.WriteByte(0x78);
            z.WriteByte(0x9C);
            using (DeflateStream deflate = new DeflateStream(z, CompressionMode.Compress, true))
            {
                deflate.Write(raw, 0, raw.Length);
            }
            uint a = 1, b = 0;
            foreach (byte v in raw)
            {
                a = (a + v) % 65521;
                b = (b + a) % 65521;
            }
            WriteUInt(z, (b << 16) | a);
            MemoryStream png = new MemoryStream();
            png.Write(Signature, 0, 8);
            MemoryStream ihdr = new MemoryStream();
            WriteUInt(ihdr, (uint)width);
            WriteUInt(ihdr, (uint)height);
            ihdr.Write(new byte[] { 8, (byte)(channels == 4 ? 6 : 2), 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>
        /// Only PNG bytes are recognised, so JPEG data, which Unity's LoadImage also accepts, gives
        /// false here.
        /// </summary>
        public static bool ReadSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < 8; i++)
            {
                if (data[i] != Signature[i])
                {
                    return false;
                }
            }
            if (Encoding.ASCII.GetString(data, 12, 4) != "IHDR")
            {
                return false;
            }
            width = (int)ReadUInt(data, 16);
            height = (int)ReadUInt(data, 20);
            return width > 0 && height > 0;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] t = Encoding.ASCII.GetBytes(type);
            WriteUInt(s, (uint)data.Length);
            s.Write(t, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = Crc(0xFFFFFFFF, t);
            WriteUInt(s, Crc(crc, data) ^ 0xFFFFFFFF);
        }

        static uint Crc(uint crc, byte[] data)
        {
            if (crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                crcTable = table;
            }
            foreach (byte v in data)
            {
                crc = crcTable[(crc ^ v) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }

        static void WriteUInt(Stream s, uint v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }

        static uint ReadUInt(byte[] d, int i) => (uint)(d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]);
    }
}
