/*
 * Checks Helper's URL escaping and picture scaling on worked values.
 */
using FuturePhotoLibrary;
using Xunit;

namespace FuturePhoto.Tests
{
    public class HelperTests
    {
        [Fact]
        public void UrlEncodeEscapesEveryUtf8ByteInLowercaseHex()
        {
            // "A" is byte 41, and 中 is the UTF-8 bytes e4 b8 ad.
            Assert.Equal("%41%e4%b8%ad", Helper.UrlEncode("A中"));
        }

        [Fact]
        public void GetPicResultSizeKeepsTheRatioAtTheGivenWidth()
        {
            // 4:3 at a width of 400 gives a height of 300.
            Assert.Equal(new double[] { 400, 300 }, Helper.GetPicResultSize(800, 600, 400, 400));
        }
    }
}
