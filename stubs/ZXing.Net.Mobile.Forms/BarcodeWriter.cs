// Stand-in for the ZXing.Net.Mobile NuGet package (not served here), namespace ZXing.Mobile that
// the app imports: the barcode writer behind ZXingBarcodeImageView. The encoding is ZXing.Net's own
// (the served ZXing.Net package); where the package draws a platform bitmap, this renders the
// matrix as a 24-bit BMP file (black modules on white).
using System.IO;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing.Mobile
{
    public class BarcodeWriter : BarcodeWriter<byte[]>
    {
        public BarcodeWriter()
        {
            Renderer = new BmpRenderer();
        }

        class BmpRenderer : IBarcodeRenderer<byte[]>
        {
            public byte[] Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, null);

            public byte[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
            {
                int width = matrix.Width, height = matrix.Height;
                var stride = (width * 3 + 3) & ~3;
                var pixelBytes = stride * height;
                using (var stream = new MemoryStream())
                using (var writer = new BinaryWriter(stream))
                {
                    writer.Write((byte)'B');
                    writer.Write((byte)'M');
                    writer.Write(54 + pixelBytes);   // file size
                    writer.Write(0);                 // reserved
                    writer.Write(54);                // offset of the pixels
                    writer.Write(40);                // BITMAPINFOHEADER
                    writer.Write(width);
                    writer.Write(height);            // positive: rows bottom-up
                    writer.Write((short)1);          // planes
                    writer.Write((short)24);         // bits per pixel
                    writer.Write(0);                 // no compression
                    writer.Write(pixelBytes);
                    writer.Write(2835);              // 72 dpi
                    writer.Write(2835);
                    writer.Write(0);
                    writer.Write(0);
                    var row = new byte[stride];
                    for (var y = height - 1; y >= 0; y--)
                    {
                        for (var x = 0; x < width; x++)
                        {
                            var value = matrix[x, y] ? (byte)0 : (byte)255;
                            row[x * 3] = row[x * 3 + 1] = row[x * 3 + 2] = value;
                        }
                        writer.Write(row);
                    }
                    writer.Flush();
                    return stream.ToArray();
                }
            }
        }
    }
}
