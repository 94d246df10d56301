// Stand-in for the engine's Texture2D: 8-bit RGBA pixels in memory (row 0 at the bottom) that can be saved as a PNG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Object
    {
        readonly byte[] data;
        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>
        /// The format and mip chain are ignored: every texture keeps a single level of 8-bit RGBA
        /// bytes, whereas Unity honours both arguments.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture dimensions must be positive");
            this.width = width;
            this.height = height;
            data = new byte[width * height * 4];
        }

        // Coordinates outside the texture wrap around (the default repeat wrap mode).
        int Index(int x, int y) { return (((y % height + height) % height) * width + ((x % width + width) % width)) * 4; }

        static byte ToByte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }

        public void SetPixel(int x, int y, Color color)
        {
            int i = Index(x, y);
            data[i] = ToByte(color.r); data[i + 1] = ToByte(color.g); data[i + 2] = ToByte(color.b); data[i + 3] = ToByte(color.a);
        }

        /// <summary>
        /// Empty, because pixels live only in the byte array, whereas Unity uploads them to the
        /// GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    z.Write(data, y * width * 4, width * 4);
                }
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8; header[9] = 6;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] body)
        {
            var chunk = new byte[body.Length + 12];
            WriteInt(chunk, 0, body.Length);
            for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
            body.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + body.Length; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(chunk, 8 + body.Length, (int)~crc);
            s.Write(chunk, 0, chunk.Length);
        }
    }
}
