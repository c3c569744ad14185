// Stand-in for Silverlight's System.Windows.Media.Imaging.BitmapImage: only SetSource and the pixel
// size, as FileHelper and the pages use them. The image is decoded with SkiaSharp.
using System.IO;
using SkiaSharp;

namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
        public int PixelWidth { get; private set; }
        public int PixelHeight { get; private set; }

        /// <summary>
        /// Decodes the image right away and leaves the stream open, for the caller to close.
        /// </summary>
        public void SetSource(Stream streamSource)
        {
            using (SKManagedStream source = new SKManagedStream(streamSource, false))
            using (SKBitmap bitmap = SKBitmap.Decode(source))
            {
                if (bitmap == null)
                {
                    throw new ArgumentException("The stream is not an image.", nameof(streamSource));
                }
                PixelWidth = bitmap.Width;
                PixelHeight = bitmap.Height;
            }
        }
    }
}
