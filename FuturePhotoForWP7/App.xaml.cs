/*
 * Sets up the application: it hooks a global exception handler, creates a TransitionFrame as the
 * root frame, and turns on debug aids when a debugger is attached. The frame becomes the visible
 * root only after its first navigation. Quit ends the app by throwing a private exception that the
 * unhandled-exception handler recognises. That handler returns without marking the exception
 * handled and shows no message for it.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;

namespace FuturePhotoForWP7
{
    public partial class App : Application
    {
        /// <summary>
        /// Set in InitializePhoneApplication, but assigned to RootVisual only after the frame first
        /// navigates.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// It is private, so only Quit can throw it, and the handler can tell a requested exit from
        /// a real fault.
        /// </summary>
        private class QuitException:Exception{}

        /// <summary>
        /// The exception handler is attached before InitializeComponent, so failures during XAML
        /// loading also reach it.
        /// </summary>
        public App()
        {
            // 全局的未处理异常处理程序
            UnhandledException += Application_UnhandledException;

            // 标准 Silverlight 初始化
            InitializeComponent();

            // 特定于电话的初始化
            InitializePhoneApplication();


            // 在调试时显示图形分析信息。
            if (Debugger.IsAttached)
            {
                // 显示当前帧速率计数器
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // 禁用空闲检测
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }

        }

        /// <summary>
        /// This method never returns normally, so code placed after a call to Quit does not run.
        /// </summary>
        public static void Quit()
        {
            throw new QuitException();
        }

        // 应用程序启动(例如，从“开始”菜单启动)时执行的代码
        // 此代码在重新激活应用程序时不执行
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // 应用程序激活(被带到前台)时执行的代码
        // 此代码在首次启动应用程序时不执行
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        // 应用程序停用(发送到后台)时执行的代码
        // 此代码在应用程序关闭时不执行
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // 应用程序关闭(例如，用户点击“后退”)时执行的代码
        // 此代码在应用程序停用时不执行
        private void Application_Closing(object sender, ClosingEventArgs e)
        {


        }

        // 导航到此页失败时执行的代码
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Outside a debugger a failed navigation is ignored and the page simply does not
            // change.
            if (Debugger.IsAttached)
            {
                // 导航已失败；强行进入调试器
                Debugger.Break();
            }
        }

        // 出现未处理的异常时执行的代码
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // A requested exit leaves e.Handled unset so the runtime ends the app, and it skips
            // the error box.
            if (e.ExceptionObject is QuitException)
            {
                return;
            }
            if (Debugger.IsAttached)
            {
                // 出现未处理的异常；强行进入调试器
                Debugger.Break();
            }
            else
            {
                // Shows the sender and the full exception text to the user.
                MessageBox.Show("未处理的异常！"+sender.ToString()+" "+e.ExceptionObject.ToString());
            }
        }

        #region 初始化特定于电话的 Silverlight 应用程序

        // 避免双初始化
        private bool phoneApplicationInitialized = false;

        // 请不要向此方法中添加其他代码
        private void InitializePhoneApplication()
        {
            // Makes a second call a no-op, so only one frame and one set of handlers exist.
            if (phoneApplicationInitialized)
                return;

            // 使用框架上下文帮助程序创建框架，而不是
            // 直接从应用程序类创建框架。
            RootFrame = new TransitionFrame();
            // The root visual is set on the first Navigated event, once the frame has a page to
            // show.
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // 请不要向此方法中添加其他代码
            phoneApplicationInitialized = true;
        }

        // 请不要向此方法中添加其他代码
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // 框架可以接受导航，因此请删除事件处理程序。
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // 避免多次添加事件处理程序
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
