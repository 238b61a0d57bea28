// Stand-in for the Xamarin.Controls.SignaturePad.Forms NuGet package (not served here):
// SignaturePadView, where the user signs; the app's FirmPageModel reads it with
// GetImageStreamAsync(Png, ...) (null when nothing is signed) and empties it with Clear(). Nothing
// is drawn here: a user's signing is setting Strokes (each a list of points); the image is a real
// PNG of those strokes, black on white, cropped to them (or the view's size when not cropped).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public enum SignatureImageFormat
    {
        Png,
    }

    public class SignaturePadView : ContentView
    {
        public static readonly BindableProperty StrokesProperty =
            BindableProperty.Create(nameof(Strokes), typeof(IEnumerable<IEnumerable<Point>>), typeof(SignaturePadView),
                defaultValueCreator: _ => new List<IEnumerable<Point>>());

        /// <summary>The signature: one list of points per stroke, in view units.</summary>
        public IEnumerable<IEnumerable<Point>> Strokes
        {
            get => (IEnumerable<IEnumerable<Point>>)GetValue(StrokesProperty);
            set => SetValue(StrokesProperty, value ?? new List<IEnumerable<Point>>());
        }

        public bool IsBlank => !Strokes.Any(s => s.Any());

        public void Clear() => Strokes = new List<IEnumerable<Point>>();

        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            if (IsBlank)
                return Task.FromResult<Stream>(null);

            const int margin = 5;
            var points = Strokes.SelectMany(s => s).ToList();
            double left = 0, top = 0, width = Width, height = Height;
            if (shouldCrop || width <= 0 || height <= 0)
            {
                left = points.Min(p => p.X) - margin;
                top = points.Min(p => p.Y) - margin;
                width = points.Max(p => p.X) - left + margin + 1;
                height = points.Max(p => p.Y) - top + margin + 1;
            }
            var image = new Bitmap((int)Math.Ceiling(width), (int)Math.Ceiling(height));
            foreach (var stroke in Strokes.Select(s => s.ToList()).Where(s => s.Count > 0))
            {
                image.Line(stroke[0].X - left, stroke[0].Y - top, stroke[0].X - left, stroke[0].Y - top);
                for (var i = 1; i < stroke.Count; i++)
                    image.Line(stroke[i - 1].X - left, stroke[i - 1].Y - top, stroke[i].X - left, stroke[i].Y - top);
            }
            return Task.FromResult<Stream>(new MemoryStream(image.ToPng()));
        }
    }
}
