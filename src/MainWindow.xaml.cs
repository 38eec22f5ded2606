using System;
using System.ComponentModel;
using System.Windows;

namespace HelpDeskInstaller
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The ProxyAuthentication constructor reads the system proxy into App.servertext and
        /// App.porttext. The dialog is shown only when a proxy host was found; otherwise it is
        /// closed again, since a window stays in Application.Windows from its creation and would
        /// keep the application running.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ProxyAuthentication proxyAuthentication = new ProxyAuthentication();
                if (!string.IsNullOrEmpty(App.servertext))
                {
                    // ShowDialog, because the dialog's close handler sets DialogResult.
                    proxyAuthentication.Owner = this;
                    App.bProxyAuth = (bool)proxyAuthentication.ShowDialog();
                }//close if
                else
                {
                    proxyAuthentication.Close();
                }//else
                HelpDeskInstallerLog.WriteLogFile("bProxyAuth :" + App.bProxyAuth.ToString());
            }
            catch (Exception Ex)
            {
                HelpDeskInstallerLog.WriteLogFile("Ex @ MainWindow Window_Loaded " + Ex.ToString());
            }
        }

        /// <summary>
        /// OK in the confirmation box lets the window close, which ends the application; Cancel
        /// keeps it open.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = !CommonUtilityFunctions.ShowMsgBox(this, "Do you want to close the HelpDesk Installer?");
            HelpDeskInstallerLog.WriteLogFile("MainWindow Closing Cancel :" + e.Cancel.ToString());
        }
    }
}
