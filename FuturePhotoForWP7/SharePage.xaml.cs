/*
 * Shares a link to the picture whose number comes in the "number" query parameter, using the
 * phone's SMS or email compose screens. Both messages append the number and a ".future" suffix to
 * a fixed web address. The second SMS button only reports that it is not supported.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System.Collections.Generic;

namespace FuturePhotoForWP7
{
    public partial class SharePage : PhoneApplicationPage
    {
        /// <summary>
        /// Null when the query string has no "number", which leaves the link with an empty number.
        /// </summary>
        private string _number;

        public SharePage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            IDictionary<string, string> nextPageQueryString = NavigationContext.QueryString;
            nextPageQueryString.TryGetValue("number", out _number);
            base.OnNavigatedTo(e);
        }

        private void btnSMS_Click(object sender, RoutedEventArgs e)
        {
            SmsComposeTask smsComposeTask = new SmsComposeTask();

            smsComposeTask.Body = "Hi，我找到了个网站，可以看你未来的照片，我看过我的了，你也去看看吧。我的未来照 " +
                "http://future.photo-share.example/" + _number + ".future";

            // Show opens the system compose screen, where the user still has to send the message.
            smsComposeTask.Show();
        }

        private void btnSMS2_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("暂时不支持。");
        }


        private void btnEmail_Click(object sender, RoutedEventArgs e)
        {
            EmailComposeTask emailComposeTask = new EmailComposeTask();

            emailComposeTask.Subject = "我的未来照";
            emailComposeTask.Body = "Hi，我找到了个网站，可以看你未来的照片，我看过我的了，你也去看看吧。我的未来照 " +
                "http://future.photo-share.example/" + _number + ".future";

            emailComposeTask.Show();
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }


    }
}
