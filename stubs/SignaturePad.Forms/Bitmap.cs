// Part of the SignaturePad.Forms stand-in: a grey-scale bitmap that strokes are drawn into (lines
// 2 px wide) and that writes itself as a PNG file (zlib stream from DeflateStream, CRC-32, Adler-32).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace SignaturePad.Forms
{
    class Bitmap
    {
        readonly int _width, _height;
        readonly byte[] _pixels;

        public Bitmap(int width, int height)
        {
            _width = Math.Max(width, 1);
            _height = Math.Max(height, 1);
            _pixels = new byte[_width * _height];
            for (var i = 0; i < _pixels.Length; i++)
                _pixels[i] = 255;
        }

        public void Line(double x0, double y0, double x1, double y1)
        {
            var steps = (int)Math.Ceiling(Math.Max(Math.Abs(x1 - x0), Math.Abs(y1 - y0))) + 1;
            for (var i = 0; i <= steps; i++)
            {
                var x = (int)Math.Round(x0 + (x1 - x0) * i / steps);
                var y = (int)Math.Round(y0 + (y1 - y0) * i / steps);
                for (var dy = 0; dy < 2; dy++)
                    for (var dx = 0; dx < 2; dx++)
                        if (x + dx >= 0 && x + dx < _width && y + dy >= 0 && y + dy < _height)
                            _pixels[(y + dy) * _width + x + dx] = 0;
            }
        }

        public byte[] ToPng()
        {
            var raw = new byte[(_width + 1) * _height];
            for (var y = 0; y < _height; y++)
                Buffer.BlockCopy(_pixels, y * _width, raw, y * (_width + 1) + 1, _width); // filter 0 per row

            var zlib = new MemoryStream();
            zlib.WriteByte(0x78);
            zlib.WriteByte(0x9C);
            using (var deflate = new DeflateStream(zlib, CompressionLevel.Optimal, true))
                deflate.Write(raw, 0, raw.Length);
            WriteBigEndian(zlib, Adler32(raw));

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteBigEndian(header, (uint)_width);
            WriteBigEndian(header, (uint)_height);
            header.Write(new byte[] { 8, 0, 0, 0, 0 }, 0, 5); // 8-bit grey, no interlace
            WriteChunk(png, "IHDR", header.ToArray());
            WriteChunk(png, "IDAT", zlib.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            var typeBytes = Encoding.ASCII.GetBytes(type);
            WriteBigEndian(png, (uint)data.Length);
            png.Write(typeBytes, 0, 4);
            png.Write(data, 0, data.Length);
            var crc = Crc32(Crc32(0xFFFFFFFF, typeBytes), data) ^ 0xFFFFFFFF;
            WriteBigEndian(png, crc);
        }

        static uint Crc32(uint crc, byte[] data)
        {
            foreach (var b in data)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }

        static uint Adler32(byte[] data)
        {
            uint a = 1, b = 0;
            foreach (var d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }

        static void WriteBigEndian(Stream stream, uint value)
        {
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }
    }
}
