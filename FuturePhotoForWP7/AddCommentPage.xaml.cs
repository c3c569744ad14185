/*
 * Lets the user post a nickname and a comment for the picture whose number arrives in the "number"
 * query parameter. AddComment checks both fields, locks the form and passes the text to
 * NetHelper.PostComment. The result comes back later through PostCommentDoneEvents, and its
 * handler reports it and unlocks the form. The page subscribes to that event when it is shown, and
 * unsubscribes and cancels the pending post when it is left, so these two steps must stay paired.
 */
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using System;
using FuturePhotoLibrary;
using FuturePhotoCommon;
using System.Windows;
using System.Collections.Generic;

namespace FuturePhotoForWP7
{
    public partial class AddCommentPage : PhoneApplicationPage
    {
        /// <summary>
        /// Picture number read from the query string. It is null when the parameter is absent, and
        /// is then posted and appended to the URI as it is.
        /// </summary>
        private string _number;


        // 构造函数
        public AddCommentPage()
        {
            InitializeComponent();
        }

        private void AddComment_Click(object sender, EventArgs e)
        {
            AddComment();
        }

        private void Close_Click(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Attached on every arrival at the page; the matching removal in OnNavigatedFrom keeps
            // a revisited page from handling one result twice.
            NetHelper.PostCommentDoneEvents += new Events.PostCommentDoneEvent(NetHelper_PostCommentDoneEvents);

            IDictionary<string, string> nextPageQueryString = NavigationContext.QueryString;
            nextPageQueryString.TryGetValue("number", out _number);

            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            NetHelper.PostCommentDoneEvents -= new Events.PostCommentDoneEvent(NetHelper_PostCommentDoneEvents);
            // Cancels a post still in flight so that no result arrives for a page that is no
            // longer shown.
            NetHelper.CancelPostComment();
            base.OnNavigatedFrom(e);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.GoBack();
        }

        private void btnComment_Click(object sender, RoutedEventArgs e)
        {
            AddComment();
            
        }
        private void AddComment()
        {
            // Blank or whitespace-only input stops here with a message, and nothing is sent.
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                MessageBox.Show("请填写昵称！");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtComment.Text))
            {
                MessageBox.Show("请填写评论！");
                return;
            }

            // The form stays disabled until NetHelper_PostCommentDoneEvents runs, which is the
            // only place that enables it again.
            progressBar.IsIndeterminate = true;
            btnComment.IsEnabled = false;
            btnClose.IsEnabled = false;
            txtName.IsEnabled = false;
            txtComment.IsEnabled = false;

            NetHelper.PostComment(txtName.Text, txtComment.Text, _number);


        }

        private void NetHelper_PostCommentDoneEvents(object sender, WorkDoneEventsArgs e)
        {
            if (e.isSuccess)
            {
                // Only the exact reply "yes" counts as accepted; any other reply from a successful
                // request is reported as a failed post.
                if (e.result.Equals("yes"))
                {
                    // showIndex=1 makes PictureViewPage open on its comment panel.
                    NavigationService.Navigate(new Uri("/PictureViewPage.xaml?showIndex=1&number=" + _number, UriKind.Relative));
                }
                else
                {
                    MessageBox.Show("非常抱歉，发表你的评论时出现了错误，请重试。");

                }
            }
            else
            {
                // When the request itself fails, e.result holds the text to show.
                MessageBox.Show(e.result);
            }


            btnComment.IsEnabled = true;
            btnClose.IsEnabled = true;
            txtName.IsEnabled = true;
            txtComment.IsEnabled = true;
            progressBar.IsIndeterminate = false;
        }

    }
}
