/*
 * Round-trips a JPEG through FileHelper's isolated-storage image files: save it under a number,
 * read back its pixel size, delete it, then check that reading fails.
 */
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;
using FuturePhotoLibrary;
using SkiaSharp;
using Xunit;

namespace FuturePhoto.Tests
{
    public class FileHelperTests
    {
        [Fact]
        public void SavedImageHasItsPixelSizeUntilDeleted()
        {
            // A 40 by 30 bitmap is encoded as JPEG, so the size read back can be checked against
            // known numbers.
            using (SKBitmap bitmap = new SKBitmap(40, 30))
            using (SKData jpeg = bitmap.Encode(SKEncodedImageFormat.Jpeg, 90))
            {
                Assert.True(FileHelper.SaveImage(jpeg.AsStream(), "501"));
            }

            BitmapImage image = FileHelper.GetImage("501");
            Assert.Equal((40, 30), (image.PixelWidth, image.PixelHeight));

            Assert.True(FileHelper.DeleteImage("501"));
            Assert.Throws<IsolatedStorageException>(() => FileHelper.GetImage("501"));
        }
    }
}
