/*
 * Looks up a photo by the typed name and shows it, keeping its name and image number for
 * commenting, sharing and full-screen viewing. A name already in the local database is shown
 * straight from the device. Otherwise Helper.GetPictureNumber starts a two-step network lookup:
 * NetHelper_WorkDoneEvents saves a row and starts the image download, and
 * NetHelper_ImageDownloadDoneEvents shows the picture or removes that row again. Search input and
 * the progress bar stay locked from the click until a local hit, an exception, a failed lookup or
 * the download result. Exit from the menu and the Back key both go through the same confirmation
 * in ExitApp.
 */
using Microsoft.Phone.Controls;
using FuturePhotoLibrary;
using FuturePhotoCommon;
using FuturePhotoEntity;
using System.Windows.Navigation;
using System.Windows;
using FuturePhotoDataBase;
using Microsoft.Devices;
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace FuturePhotoForWP7
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Image number of the photo currently shown; it stays null until a search succeeds, and
        /// the comment, share and tap handlers check it before navigating.
        /// </summary>
        private string _number;
        /// <summary>
        /// Name of the shown photo, set together with _number.
        /// </summary>
        private string _name;

        // 构造函数
        public MainPage()
        {
            InitializeComponent();


            // Subscribed in the constructor with no matching unsubscribe, so handlers stay
            // attached while the page lives.
            NetHelper.WorkDoneEvents += new Events.WorkDoneEvent(NetHelper_WorkDoneEvents);
            NetHelper.ImageDownloadDoneEvents += new Events.ImageDownloadDoneEvent(NetHelper_ImageDownloadDoneEvents);
        }

        private void ApplicationBarComment_Click(object sender, EventArgs e)
        {
            // A null, empty or whitespace-only number counts as no result, so the user gets a
            // message instead of a navigation.
            if (!string.IsNullOrWhiteSpace(_number))
            {
                NavigationService.Navigate(new Uri("/AddCommentPage.xaml?number=" + _number, UriKind.Relative));
            }
            else
            {
                MessageBox.Show("查找好未来照后才能评论。");
            }
        }

        private void ApplicationBarShare_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_number))
            {
                NavigationService.Navigate(new Uri("/SharePage.xaml?number=" + _number, UriKind.Relative));
            }
            else
            {
                MessageBox.Show("查找好未来照后才能分享。");
            }
        }

        private void ApplicationBarHistory_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/HistoryListPage.xaml", UriKind.Relative));
        }

        private void ApplicationBarAbout_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/AboutPage.xaml", UriKind.Relative));
        }

        private void ApplicationBarExit_Click(object sender, EventArgs e)
        {
            ExitApp();
        }

        private void ExitApp()
        {
            // A 100 ms vibration comes before the confirmation dialog.
            VibrateController vc = VibrateController.Default;
            vc.Start(TimeSpan.FromMilliseconds(100));
            MessageBoxResult result = MessageBox.Show("退出未来照浏览器？", "提示", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                App.Quit();
            }
        }



        private void picResult_Tap(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_number))
            {
                NavigationService.Navigate(new Uri("/PictureViewPage.xaml?number=" + _number, UriKind.Relative));
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                MessageBox.Show("请输入你的名字。");
                return;
            }
            else
            {
                try
                {
                    btnSearch.IsEnabled = false;
                    txtName.IsEnabled = false;
                    progressBar.IsIndeterminate = true;

                    // A name already stored locally is shown from the device without a network
                    // call; the early return re-enables input.
                    FuturePhotoTable item = DataBaseHelper.Get(txtName.Text);
                    if (item != null)
                    {
                        BitmapImage img = Helper.GetImage(item.ImgNumber);
                     
                        // The bounds passed in are picResult's current Width and Height, which an
                        // earlier result may already have changed.
                        double[] picResultSize = Helper.GetPicResultSize(img.PixelWidth, img.PixelHeight, picResult.Width, picResult.Height);

                        picResult.Width = picResultSize[0];
                        picResult.Height = picResultSize[1];

                        picResult.Source = img;

                        _name = item.Name;
                        _number = item.ImgNumber;
                        // A local hit ends the search here, so the controls are unlocked before
                        // returning.
                        btnSearch.IsEnabled = true;
                        txtName.IsEnabled = true;
                        progressBar.IsIndeterminate = false;
                        return;
                    }

                    // Starts the network lookup; input stays disabled until
                    // NetHelper_WorkDoneEvents fails or NetHelper_ImageDownloadDoneEvents fires.
                    Helper.GetPictureNumber(txtName.Text);

                }
                catch (Exception ex)
                {
                    // Any exception from the local lookup or from starting the request unlocks the
                    // input, so the user can search again.
                    MessageBox.Show("非常抱歉，发生了错误！ " + ex.ToString());
                    btnSearch.IsEnabled = true;
                    txtName.IsEnabled = true;
                    progressBar.IsIndeterminate = false;
                }
            }
        }

        private void NetHelper_WorkDoneEvents(object sender, WorkDoneEventsArgs e)
        {
            // On success the row is saved with the current time before the image file exists;
            // HistoryListPage sorts on that time, newest first.
            if (e.isSuccess)
            {
                //此时要保存数据库了
                DataBaseHelper.Add(new FuturePhotoTable { Name = e.name, CreateDateTime = System.DateTime.Now, ImgNumber = e.number });
                // The download result arrives in NetHelper_ImageDownloadDoneEvents, which unlocks
                // the input.
                Helper.GetImgFile(e.number);
            }
            else
            {
                // On failure no row is stored and e.result is shown to the user as the message.
                MessageBox.Show(e.result);
                btnSearch.IsEnabled = true;
                txtName.IsEnabled = true;
                progressBar.IsIndeterminate = false;
            }
        }

        private void NetHelper_ImageDownloadDoneEvents(object sender, WorkDoneEventsArgs e)
        {
            // Both branches end with the input unlocked, so the user can search again after a
            // success or a failure.
            btnSearch.IsEnabled = true;
            txtName.IsEnabled = true;
            progressBar.IsIndeterminate = false;

            if (e.isSuccess)
            {
                BitmapImage img = Helper.GetImage(e.number);
                

                double[] picResultSize = Helper.GetPicResultSize(img.PixelWidth, img.PixelHeight, picResult.Width, picResult.Height);

                picResult.Width = picResultSize[0];
                picResult.Height = picResultSize[1];

                picResult.Source = img;
                // Name and number come from the event rather than txtName, so they match the row
                // saved in NetHelper_WorkDoneEvents.
                _name = e.name;
                _number = e.number;
            }
            else
            {
                // Removes the row added in NetHelper_WorkDoneEvents so a later search for this
                // name does not find a missing image.
                DataBaseHelper.Delete(e.name);
                MessageBox.Show(e.result);
            }
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // ExitApp quits only after OK; on Cancel the user stays on this page.
            ExitApp();
            // Back on the main page always asks first; the app quits only through App.Quit after
            // OK.
            e.Cancel = true;
        }
    }
}
