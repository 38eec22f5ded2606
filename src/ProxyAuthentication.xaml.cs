/*
 * Dialog that asks for proxy credentials. On opening, it reads the user's or machine's Internet
 * Settings proxy into App.servertext and App.porttext and names that proxy in its header. OK
 * stores the username and password in App's static fields and closes with a true result, while the
 * close control shuts down the whole application instead. Registry reads go through
 * ReadFromRegistry, which turns every failure into null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace HelpDeskInstaller
{
    public partial class ProxyAuthentication : Window
    {
        public ProxyAuthentication()
        {
            InitializeComponent();
            // The empty-field warning starts hidden and is hidden again whenever either field
            // changes.
            EmptyError.Visibility = System.Windows.Visibility.Hidden;
            GetProxyFromIE(ref App.servertext, ref App.porttext);
            // If no host:port pair was parsed, the header shows whatever the App fields already
            // held, which is empty at first, giving "The proxy : requires...".
            ProxyHeaderTB.Text = "The proxy " + App.servertext + ":" + App.porttext + " requires a username and password.";
            HelpDeskInstallerLog.WriteLogFile("ProxyAuthentication :" + ProxyHeaderTB.Text);
        }
        /// <summary>
        /// Maps the hive name, trimmed of backslashes and compared case-insensitively, to a
        /// predefined key. An unknown hive, a missing subkey, a missing value or any exception
        /// yields null; otherwise the raw registry value object is returned.
        /// </summary>
        public static object ReadFromRegistry(string strPredefinedKey, string strKeyName, string strValueName)
        {
            object objValue = null;
            RegistryKey registryBase = null;
            try
            {
                strPredefinedKey = strPredefinedKey.Trim('\\');
                strKeyName = strKeyName.Trim('\\');
                strValueName = strValueName.Trim('\\');
                if (strPredefinedKey.ToUpper() == "HKEY_CURRENT_USER")
                {
                    registryBase = Registry.CurrentUser;
                }
                else if (strPredefinedKey.ToUpper() == "HKEY_LOCAL_MACHINE")
                {
                    registryBase = Registry.LocalMachine;
                }
                else if (strPredefinedKey.ToUpper() == "HKEY_CLASSES_ROOT")
                {
                    registryBase = Registry.ClassesRoot;
                }
                else if (strPredefinedKey.ToUpper() == "HKEY_USERS")
                {
                    registryBase = Registry.Users;
                }
                else if (strPredefinedKey.ToUpper() == "HKEY_CURRENT_CONFIG")
                {
                    registryBase = Registry.CurrentConfig;
                }
                else
                {
                    return null;
                }
                RegistryKey registryKey = registryBase.OpenSubKey(strKeyName);
                if (registryKey != null)
                {
                    objValue = registryKey.GetValue(strValueName);
                    registryKey.Close();
                    registryKey = null;
                }
                if (registryBase != null)
                {
                    registryBase.Close();
                    registryBase = null;
                }
                return objValue;
            }
            catch (Exception ex)
            {
                if (registryBase != null)
                {
                    registryBase.Close();
                    registryBase = null;
                }
                return null;
            }
        }
        /// <summary>
        /// Returns false only when ProxyEnable is absent from both hives, when ProxyServer is
        /// absent or blank, or when a read or conversion throws. A disabled proxy (ProxyEnable 0)
        /// still returns true and leaves the refs untouched.
        /// </summary>
        public bool GetProxyFromIE(ref string strIp, ref string strPort)
        {
            string strProxyValue = "";
            object objValue = null;
            int nPos = 0;
            try
            {
                // The current user's setting takes priority, and the machine-wide value is read
                // only when the user value is missing.
                objValue = ReadFromRegistry("HKEY_CURRENT_USER", @"Software\Microsoft\Windows\CurrentVersion\Internet Settings", "ProxyEnable");
                if (objValue == null)
                {
                    objValue = ReadFromRegistry("HKEY_LOCAL_MACHINE", @"Software\Microsoft\Windows\CurrentVersion\Internet Settings", "ProxyEnable");
                }
                if (objValue != null)
                {
                    // Any value above zero counts as enabled. A non-numeric value throws, and the
                    // catch returns false.
                    if (Convert.ToInt32(objValue.ToString()) > 0)
                    {
                        objValue = ReadFromRegistry("HKEY_CURRENT_USER", @"Software\Microsoft\Windows\CurrentVersion\Internet Settings", "ProxyServer");
                        if (objValue == null)
                        {
                            objValue = ReadFromRegistry("HKEY_LOCAL_MACHINE", @"Software\Microsoft\Windows\CurrentVersion\Internet Settings", "ProxyServer");
                            if (objValue == null)
                            {
                                return false;
                            }
                        }
                        strProxyValue = objValue.ToString();
                        if (strProxyValue.Trim() == "")
                        {
                            return false;
                        }

                        if ((!strProxyValue.Contains("http")) && (strProxyValue.Contains(":")))
                        {
                            nPos = strProxyValue.IndexOf(":");
                            strIp = strProxyValue.Substring(0, nPos);
                            strPort = strProxyValue.Substring(nPos + 1, (strProxyValue.Length - nPos) - 1);
                        }
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Cancelling here ends the whole process with exit code 0 instead of returning a result to
        /// the code that opened the dialog.
        /// </summary>
        private void ProxyClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
            this.Close();
            Application.Current.Shutdown();
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Credentials are kept only when both fields are non-empty. Otherwise the warning is shown
        /// and the dialog stays open.
        /// </summary>
        private void ProxyOk_Click(object sender, RoutedEventArgs e)
        {
            if ((!string.IsNullOrEmpty(ProxyuserName.Text)) &&
                 (!string.IsNullOrEmpty(ProxyPassword.Password)))
            {
                App.Proxyusername = ProxyuserName.Text;
                App.Proxypassword = ProxyPassword.Password;
                System.Windows.Input.Mouse.OverrideCursor = null;
                DialogResult = true;
                this.Close();
            }//close if
            else
            {
                EmptyError.Visibility = System.Windows.Visibility.Visible;
            }//else
        }
        private void ProxyuserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            EmptyError.Visibility = System.Windows.Visibility.Hidden;
        }

        private void ProxyPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            EmptyError.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// OverrideCursor applies to the whole application, so MouseLeave must put the arrow back,
        /// and OK clears it before the dialog closes.
        /// Nothing changes while the window shows the wait cursor.
        /// </summary>
        private void ProxyOk_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.Cursor != System.Windows.Input.Cursors.Wait)
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;

        }

        private void ProxyOk_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.Cursor != System.Windows.Input.Cursors.Wait)
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
        }
    }
}
