/*
 * Shows six fixed link tiles in a list and, on a tap, opens the matching web page in the phone
 * browser or starts an e-mail draft. The constructor fills tileList and binds it to lstAbout. The
 * tap handler chooses its action only by the tapped item's position, so tileList order and the
 * index branches must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using FuturePhotoEntity;
using FuturePhotoLibrary;
using Microsoft.Phone.Tasks;

namespace FuturePhotoForWP7
{
    public partial class AboutPage : PhoneApplicationPage
    {
        /// <summary>
        /// Position in this list is the only link to an action: moving or inserting a tile shifts
        /// SelectedIndex, and every branch in lstAbout_Tap must be renumbered to match.
        /// </summary>
        private IList<TileItem> tileList = new List<TileItem>();
        public AboutPage()
        {
            // InitializeComponent must run first, because lstAbout is created from the XAML and is
            // null until then.
            InitializeComponent();
            tileList.Add(new TileItem() { Title = "我的博客", Notification = "欢迎访问", Message = "SampleUser's WordPress", GroupTag = "Web", ImageUri = "/Images/hub.blog.png" });
            tileList.Add(new TileItem() { Title = "我的主页", Notification = "欢迎访问", Message = "Index", GroupTag = "Web", ImageUri = "/Images/hub.index.png" });
            tileList.Add(new TileItem() { Title = "新闻资讯站", Notification = "欢迎访问", Message = "News", GroupTag = "Web", ImageUri = "/Images/hub.news.png" });
            tileList.Add(new TileItem() { Title = "未来照浏览器", Notification = "欢迎访问", Message = "FuturePhoto", GroupTag = "Web", ImageUri = "/Images/hub.future.png" });
            tileList.Add(new TileItem() { Title = "留言板", Notification = "欢迎访问", Message = "MessagePad", GroupTag = "Web", ImageUri = "/Images/hub.pad.png" });
            tileList.Add(new TileItem() { Title = "E-mail我", Notification = "使用E-mail联系我", Message = "E-mailContact", GroupTag = "Web", ImageUri = "/Images/hub-email.png" });
            // List<T> raises no change notifications, so all tiles are added before binding; a
            // tile added later would not appear.
            lstAbout.ItemsSource = tileList;
            // The handler reads SelectedIndex when the tap happens, so tapping a tile that is
            // already selected runs its action again.
            lstAbout.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(lstAbout_Tap);
        }

        private void Close_Click(object sender, EventArgs e)
        {
            // Returns to the page below this one in the back stack.
            NavigationService.GoBack();
        }

        private void lstAbout_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Indices 0 to 4 open web pages and 5 starts an e-mail; with nothing selected,
            // SelectedIndex is -1, no branch matches and the tap does nothing.
            if (((ListBox)sender).SelectedIndex == 0)
            {
                // The system browser opens over the app, which goes to the background until the
                // user comes back.
                WebBrowserTask webBrowserTask = new WebBrowserTask();
                webBrowserTask.Uri = new Uri("http://blog.sample-site.example/");
                webBrowserTask.Show();
            }
            else if (((ListBox)sender).SelectedIndex == 1)
            {
                WebBrowserTask webBrowserTask = new WebBrowserTask();
                webBrowserTask.Uri = new Uri("http://www.sample-site.example/");
                webBrowserTask.Show();
            }
            else if (((ListBox)sender).SelectedIndex == 2)
            {
                WebBrowserTask webBrowserTask = new WebBrowserTask();
                webBrowserTask.Uri = new Uri("http://news.sample-site.example/");
                webBrowserTask.Show();
            }
            else if (((ListBox)sender).SelectedIndex == 3)
            {
                WebBrowserTask webBrowserTask = new WebBrowserTask();
                webBrowserTask.Uri = new Uri("http://future.sample-site.example/");
                webBrowserTask.Show();
            }
            else if (((ListBox)sender).SelectedIndex == 4)
            {
                WebBrowserTask webBrowserTask = new WebBrowserTask();
                webBrowserTask.Uri = new Uri("http://www.sample-site.example/pad/");
                webBrowserTask.Show();
            }
            else if (((ListBox)sender).SelectedIndex == 5)
            {
                // The last tile opens the mail composer with recipient, subject and body filled
                // in; the user still has to send the message.
                EmailComposeTask emailComposeTask = new EmailComposeTask();
                emailComposeTask.To = "admin@sample-site.example";
                emailComposeTask.Subject = "你好";
                emailComposeTask.Body = "请写下您的留言。";
                emailComposeTask.Show();
            }
        }
    }
}
