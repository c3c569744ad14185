/*
 * Shows one stored picture by its number and loads its comments into a second pivot panel.
 * OnNavigatedTo reads the number, scales the image to fit the picResult area and calls
 * CommentHelper.SetComments. The comment list arrives through NetHelper.AllCommentDoneEvents. Its
 * handler binds the list or shows a no-comments note, and stops the progress bar started in the
 * constructor. Leaving the page unsubscribes the handler and cancels the comment request.
 */
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using FuturePhotoCommon;
using FuturePhotoLibrary;
using System;
using System.Collections.Generic;
using FuturePhotoEntity;

namespace FuturePhotoForWP7
{
    public partial class PictureViewPage : PhoneApplicationPage
    {
        private string _number;

        public PictureViewPage()
        {
            InitializeComponent();
            progressBar.IsIndeterminate = true;
        }

        private void NetHelper_AllCommentDoneEvents(object sender, AllCommentDoneEventsArgs e)
        {
            // An empty list is handled like a failure and only changes the title text.
            if (e.isSuccess && e.result.Count > 0)
            {
                CommentHelper.GetInstance().ItemsForDisplay = e.result;
                tbkTitle.Visibility = Visibility.Collapsed;
                lstComment.DataContext = CommentHelper.GetInstance();
            }
            else
            {
                tbkTitle.Text = "暂时没有评论。";
            }
            progressBar.IsIndeterminate = false;
        }

        private void Close_Click(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            NetHelper.AllCommentDoneEvents += new Events.AllCommentDoneEvent(NetHelper_AllCommentDoneEvents);

            IDictionary<string, string> nextPageQueryString = NavigationContext.QueryString;
            nextPageQueryString.TryGetValue("number", out _number);

            string showIndex;
            nextPageQueryString.TryGetValue("showIndex", out showIndex);
            // showIndex "1", which AddCommentPage sends after a post, opens the comment panel; any
            // other or missing value keeps the default panel.
            if (!string.IsNullOrWhiteSpace(showIndex) && showIndex.Equals("1"))
            {
                PivotControl.SelectedItem = commentPanel;
            }

            System.Windows.Media.Imaging.BitmapImage img = Helper.GetImage(_number);

            // The control's current Width and Height act as the bounds. The returned array holds
            // the new width at index 0 and the new height at index 1.
            double[] picResultSize = Helper.GetPicResultSize(img.PixelWidth, img.PixelHeight, picResult.Width, picResult.Height);

            picResult.Width = picResultSize[0];
            picResult.Height = picResultSize[1];

            picResult.Source = img;
            CommentHelper.GetInstance().SetComments(_number);
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            NetHelper.AllCommentDoneEvents -= new Events.AllCommentDoneEvent(NetHelper_AllCommentDoneEvents);
            NetHelper.CancelGetComment();
            base.OnNavigatedFrom(e);
        }

        private void Comment_Click(object sender, EventArgs e)
        {
            // Passes the same number so the comment is posted for this picture.
            NavigationService.Navigate(new Uri("/AddCommentPage.xaml?number=" + _number, UriKind.Relative));
        }

        
    }
}
