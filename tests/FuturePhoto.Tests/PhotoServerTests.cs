/*
 * Runs the client's search, download, history and comment helpers against a local photo server,
 * reached by pointing WebRequest's default proxy at it. The helpers report results through
 * NetHelper's static events; each test instance subscribes to them and feeds them into blocking
 * queues, and Next waits on a queue so a test goes on only after the matching event. One server
 * serves the whole class and keeps posted comments in memory, so each comment test uses its own
 * photo number.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using FuturePhotoCommon;
using FuturePhotoEntity;
using FuturePhotoLibrary;
using Microsoft.AspNetCore.Builder;
using SkiaSharp;
using Xunit;

namespace FuturePhoto.Tests
{
    /// <summary>
    /// The photo server's replacement, on a free loopback port for the tests of one class.
    /// </summary>
    public sealed class PhotoServerFixture : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port; the bound address is read back from Urls after
        /// the start.
        /// </summary>
        private readonly WebApplication _app = PhotoServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });

        public PhotoServerFixture()
        {
            // The server is started in the constructor so its address is known before any test
            // runs.
            _app.StartAsync().GetAwaiter().GetResult();
        }

        public WebProxy Proxy => new WebProxy(_app.Urls.First());

        public void Dispose()
        {
            _app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Drives Helper, NetHelper, DataBaseHelper, FileHelper and CommentHelper as MainPage,
    /// PictureViewPage and AddCommentPage call them.
    /// </summary>
    public class PhotoServerTests : IClassFixture<PhotoServerFixture>, IDisposable
    {
        private readonly BlockingCollection<WorkDoneEventsArgs> _workDone = new BlockingCollection<WorkDoneEventsArgs>();
        private readonly BlockingCollection<WorkDoneEventsArgs> _imageDownloadDone = new BlockingCollection<WorkDoneEventsArgs>();
        private readonly BlockingCollection<WorkDoneEventsArgs> _postCommentDone = new BlockingCollection<WorkDoneEventsArgs>();
        private readonly BlockingCollection<AllCommentDoneEventsArgs> _allCommentDone = new BlockingCollection<AllCommentDoneEventsArgs>();

        public PhotoServerTests(PhotoServerFixture server)
        {
            // xUnit builds a new instance for every test, so this resets the proxy that an earlier
            // test may have pointed elsewhere.
            WebRequest.DefaultWebProxy = server.Proxy;
            NetHelper.WorkDoneEvents += OnWorkDone;
            NetHelper.ImageDownloadDoneEvents += OnImageDownloadDone;
            NetHelper.PostCommentDoneEvents += OnPostCommentDone;
            NetHelper.AllCommentDoneEvents += OnAllCommentDone;
        }

        public void Dispose()
        {
            // Removing the handlers keeps events raised for later tests out of this instance's
            // queues.
            NetHelper.WorkDoneEvents -= OnWorkDone;
            NetHelper.ImageDownloadDoneEvents -= OnImageDownloadDone;
            NetHelper.PostCommentDoneEvents -= OnPostCommentDone;
            NetHelper.AllCommentDoneEvents -= OnAllCommentDone;
        }

        private void OnWorkDone(object sender, WorkDoneEventsArgs e) => _workDone.Add(e);
        private void OnImageDownloadDone(object sender, WorkDoneEventsArgs e) => _imageDownloadDone.Add(e);
        private void OnPostCommentDone(object sender, WorkDoneEventsArgs e) => _postCommentDone.Add(e);
        private void OnAllCommentDone(object sender, AllCommentDoneEventsArgs e) => _allCommentDone.Add(e);

        private static T Next<T>(BlockingCollection<T> raised)
        {
            // Waits up to 20 seconds; the assertion fails the test if the event never comes.
            Assert.True(raised.TryTake(out T e, TimeSpan.FromSeconds(20)), "the event was not raised");
            return e;
        }

        [Fact]
        public void SearchGivesTheNameItsNumberAndDownloadsThePhoto()
        {
            Helper.GetPictureNumber("王小明");
            WorkDoneEventsArgs found = Next(_workDone);
            Assert.True(found.isSuccess);
            // A found name reports its number, and the result is that number's picture URL.
            Assert.Equal(Helper.GetPictureUrlByNumber(found.number), found.result);

            Assert.True(DataBaseHelper.Add(new FuturePhotoTable { Name = found.name, CreateDateTime = DateTime.Now, ImgNumber = found.number }));
            Helper.GetImgFile(found.number);
            Assert.True(Next(_imageDownloadDone).isSuccess);

            // The downloaded photo must have the same pixel size as the server's file, whose
            // dimensions SKCodec reads from the header.
            BitmapImage image = Helper.GetImage(found.number);
            using (SKCodec photo = SKCodec.Create(Path.Combine(AppContext.BaseDirectory, "ximages", found.number + ".jpg")))
            {
                Assert.Equal((photo.Info.Width, photo.Info.Height), (image.PixelWidth, image.PixelHeight));
            }

            // The server picks a photo from a hash of the name, so searching again must give the
            // same number.
            Helper.GetPictureNumber("王小明");
            Assert.Equal(found.number, Next(_workDone).number);
        }

        [Fact]
        public void PostedCommentIsListedForItsPhoto()
        {
            // The spaces and the ampersand must survive the query string and come back unchanged.
            NetHelper.PostComment("小红", "看 起来 & 很像", "102");
            WorkDoneEventsArgs posted = Next(_postCommentDone);
            Assert.Equal((true, "yes"), (posted.isSuccess, posted.result));

            CommentHelper.GetInstance().SetComments("102");
            AllCommentDoneEventsArgs listed = Next(_allCommentDone);
            Assert.True(listed.isSuccess);
            // Only this test posts for 102, so exactly one comment comes back.
            CommentItem comment = Assert.Single(listed.result);
            Assert.Equal(("小红", "看 起来 & 很像"), (comment.User, comment.Comment));
        }

        [Fact]
        public void PhotoWithoutCommentsListsNone()
        {
            CommentHelper.GetInstance().SetComments("103");
            AllCommentDoneEventsArgs listed = Next(_allCommentDone);
            Assert.True(listed.isSuccess);
            // A photo nobody commented on gives an empty list, not a failure or null.
            Assert.Empty(listed.result);
        }

        [Fact]
        public async Task CommentListTheClientCannotReadFails()
        {
            await using WebApplication server = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
            // The id here is not a number, so the client cannot fill the int ID of a CommentItem
            // from it.
            server.MapGet("/androidAllComment.php", () => "<comments><comment><id>一</id><name>小红</name><commentc>好</commentc><time>今天</time></comment></comments>");
            await server.StartAsync();
            WebRequest.DefaultWebProxy = new WebProxy(server.Urls.First());

            CommentHelper.GetInstance().SetComments("101");
            AllCommentDoneEventsArgs listed = Next(_allCommentDone);
            Assert.False(listed.isSuccess);
            Assert.Null(listed.result);
        }

        [Fact]
        public void BlankNameFindsNoNumber()
        {
            Helper.GetPictureNumber(" ");
            WorkDoneEventsArgs found = Next(_workDone);
            // The server answers an empty body for a blank name, and the client reports that as a
            // failure with its apology message.
            Assert.False(found.isSuccess);
            Assert.StartsWith("非常抱歉", found.result);
        }

        [Fact]
        public void NumberTheServerLacksFailsTheDownload()
        {
            // The server answers 404 for a number that has no photo in its folder.
            Helper.GetImgFile("999");
            Assert.False(Next(_imageDownloadDone).isSuccess);
        }

        [Fact]
        public void SearchWithNoServerListeningFails()
        {
            // Takes a free port from the system and releases it, so nothing is listening there
            // when the search connects.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);

            Helper.GetPictureNumber("张三");
            Assert.False(Next(_workDone).isSuccess);
        }
    }
}
