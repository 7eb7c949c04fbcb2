// Stand-in for the PNG codec behind Texture2D.EncodeToPNG/LoadImage: writes 8-bit RGBA PNGs and reads 8-bit
// RGB/RGBA, non-interlaced PNGs (filter types 0-4). Pixels are RGBA bytes, row 0 at the bottom as in Unity.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Encode writes the rows top row first, each prefixed with filter byte 0, into one
    /// zlib-compressed IDAT between IHDR and IEND, and each chunk ends in its CRC-32. Decode walks
    /// the chunks and fails on the first bad CRC. It joins the IDAT data, inflates (stride + 1) ×
    /// height bytes and undoes each row's filter against the previous row. It then stores the rows
    /// bottom-up as RGBA, with alpha set to 255 for RGB input.
    /// </summary>
    public static class Png
    {
        static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static readonly uint[] crcTable = MakeCrcTable();

        static uint[] MakeCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }

        static uint Crc(byte[] data, int start, int count)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++) c = crcTable[(c ^ data[i]) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }

        static void WriteUInt(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static uint ReadUInt(byte[] b, int i) => (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            Array.Copy(data, 0, body, 4, data.Length);
            WriteUInt(s, (uint)data.Length);
            s.Write(body, 0, body.Length);
            WriteUInt(s, Crc(body, 0, body.Length));
        }

        /// RGBA bytes (row 0 at the bottom) to a PNG file (colour type 6, filter 0 on every row).
        public static byte[] Encode(byte[] rgba, int width, int height)
        {
            var header = new MemoryStream();
            WriteUInt(header, (uint)width);
            WriteUInt(header, (uint)height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);

            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    z.Write(rgba, y * width * 4, width * 4);
                }
            }

            var png = new MemoryStream();
            png.Write(signature, 0, signature.Length);
            WriteChunk(png, "IHDR", header.ToArray());
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// A PNG file to RGBA bytes (row 0 at the bottom); false for anything but 8-bit RGB/RGBA, non-interlaced.
        public static bool Decode(byte[] png, out byte[] rgba, out int width, out int height)
        {
            rgba = null; width = height = 0;
            if (png == null || png.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (png[i] != signature[i]) return false;
            int colorType = -1;
            var idat = new MemoryStream();
            for (int p = 8; p + 12 <= png.Length;)
            {
                int len = (int)ReadUInt(png, p);
                if (len < 0 || p + 12 + len > png.Length) return false;
                string type = Encoding.ASCII.GetString(png, p + 4, 4);
                if (Crc(png, p + 4, len + 4) != ReadUInt(png, p + 8 + len)) return false;
                int d = p + 8;
                if (type == "IHDR")
                {
                    width = (int)ReadUInt(png, d);
                    height = (int)ReadUInt(png, d + 4);
                    colorType = png[d + 9];
                    if (png[d + 8] != 8 || (colorType != 2 && colorType != 6) || png[d + 12] != 0) return false;
                }
                else if (type == "IDAT") idat.Write(png, d, len);
                else if (type == "IEND") break;
                p += 12 + len;
            }
            if (colorType < 0 || width <= 0 || height <= 0) return false;

            int bpp = colorType == 6 ? 4 : 3, stride = width * bpp;
            var data = new byte[(stride + 1) * height];
            try
            {
                idat.Position = 0;
                using var z = new ZLibStream(idat, CompressionMode.Decompress);
                int read = 0, n;
                while (read < data.Length && (n = z.Read(data, read, data.Length - read)) > 0) read += n;
                if (read < data.Length) return false;
            }
            catch (InvalidDataException) { return false; }

            var prev = new byte[stride];
            var line = new byte[stride];
            rgba = new byte[width * height * 4];
            for (int row = 0; row < height; row++)
            {
                int f = data[row * (stride + 1)];
                Array.Copy(data, row * (stride + 1) + 1, line, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? line[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int add = f switch { 0 => 0, 1 => a, 2 => b, 3 => (a + b) / 2, 4 => Paeth(a, b, c), _ => -1 };
                    if (add < 0) return false;
                    line[i] = (byte)(line[i] + add);
                }
                int y = height - 1 - row;
                for (int x = 0; x < width; x++)
                {
                    int o = (y * width + x) * 4;
                    rgba[o] = line[x * bpp]; rgba[o + 1] = line[x * bpp + 1]; rgba[o + 2] = line[x * bpp + 2];
                    rgba[o + 3] = bpp == 4 ? line[x * bpp + 3] : (byte)255;
                }
                (prev, line) = (line, prev);
            }
            return true;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
    }
}
