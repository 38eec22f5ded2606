/*
 * Starts the installer. It builds a per-run working folder under the user's local Temp folder,
 * ends this copy if an older copy of the same executable is already running, hooks logging for
 * unhandled exceptions and then opens the main window. Static fields hold state shared across
 * windows: the working paths that the log writer uses, and the proxy host, port and credentials
 * that the proxy dialog fills in. ApplicationPath must be set before the first log call, because
 * the log file lives beneath it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Windows.Resources;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Management;

namespace HelpDeskInstaller
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Win32 message and command values: sending WM_SYSCOMMAND with SC_CLOSE as wParam asks a
        /// window to close as if its close box had been used.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_CLOSE = 0xF060;
        /// <summary>
        /// These are set by the proxy dialog's OK button, and only when both of its fields are
        /// non-empty.
        /// </summary>
        public static string Proxyusername = string.Empty;
        public static string Proxypassword = string.Empty;
        /// <summary>
        /// These are filled by reference from the registry proxy setting when the proxy dialog
        /// opens, and stay unchanged when no host:port pair is found.
        /// </summary>
        public static string servertext = string.Empty;
        public static string porttext = string.Empty;
        public static bool bProxyAuth=false;//proxy authentication
        public static string DownloadPath = string.Empty;
        public static string ApplicationPath = string.Empty;
        /// <summary>
        /// This is shared by RandomString and seeded once from the clock's tick count, truncated to
        /// int.
        /// </summary>
        public static Random random = new Random((int)DateTime.Now.Ticks);
        [DllImport("user32.dll")]
        static extern int FindWindow(string sClass, string sWindow);

        [DllImport("user32.dll")]
        public static extern int SendMessage(int hWnd, uint Msg, int wParam, int lParam);
       
        /// <summary>
        /// Draws each of the length characters independently from the 36 lowercase letters and
        /// digits. Length 2, as used for the working folder, gives 36 x 36 = 1296 possible names,
        /// and length 0 gives an empty string.
        /// </summary>
        public static string RandomString(int length)
        {
           
            const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
            return new string(Enumerable.Repeat(chars, length)
              .Select(s => s[ random.Next(s.Length)]).ToArray());
            
        }
        /// <summary>
        /// Logs exceptions from three sources. The AppDomain handler runs when the process is about
        /// to end and cannot stop that. The dispatcher handler logs UI-thread exceptions without
        /// marking them handled. The task handler calls SetObserved so that an unobserved faulted
        /// task is not escalated.
        /// </summary>
        private void SetupExceptionHandling()
        {
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                HelpDeskInstallerLog.WriteLogFile("A Catastrophic exception !!!!" + Environment.NewLine + Helper.ProcessException((Exception)e.ExceptionObject));

            Dispatcher.UnhandledException += (s, e) =>
                {
                    HelpDeskInstallerLog.WriteLogFile("An Unforseen exception !!!!" + Environment.NewLine + Helper.ProcessException(e.Exception));
                };

            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (s, e) =>
                {
                    HelpDeskInstallerLog.WriteLogFile("A Shameful exception !!!!" + Environment.NewLine + Helper.ProcessException(e.Exception));
                    e.SetObserved();
                };
        }

        /// <summary>
        /// Logs a UI-thread exception and sets Handled, so the dispatcher keeps running instead of
        /// ending the application.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                HelpDeskInstallerLog.WriteLogFile("Application_DispatcherUnhandledException [" + e.Exception.ToString() + "]");

                e.Handled = true;
            }
            catch (Exception Ex)
            {
                HelpDeskInstallerLog.WriteLogFile("Exception @ Application_DispatcherUnhandledException [" + Ex.InnerException.Message + "]");
            }
        }
        

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {

                // DownloadPath ends in Temp\, and ApplicationPath adds HelpDesk\ plus two random
                // characters, so each start usually gets a new folder.
                DownloadPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Temp\\";
                ApplicationPath = DownloadPath + "HelpDesk\\" + RandomString(2);
                if (!Directory.Exists(ApplicationPath))
                {
                    Directory.CreateDirectory(ApplicationPath);

                }//close if
                HelpDeskInstallerLog.WriteLogFile("DownloadPath : "   + DownloadPath);
                HelpDeskInstallerLog.WriteLogFile("ApplicationPath :" + ApplicationPath);

                try
                {

                    HelpDeskInstallerLog.WriteLogFile("Check Mutex Start");
                    //Check whether another instance is running and close this one if so

                    var exeName = System.AppDomain.CurrentDomain.FriendlyName;
                    HelpDeskInstallerLog.WriteLogFile("Exename [" + exeName + "]");
                    // GetProcessesByName wants the name without its extension, so the text before
                    // the first dot is used: HelpDeskInstaller.exe becomes HelpDeskInstaller.
                    var procName = exeName.Split('.')[0];
                    Process[] prevProcess = System.Diagnostics.Process.GetProcessesByName(procName);
                    HelpDeskInstallerLog.WriteLogFile("Process Exename [" + procName + "]");
                    // The list always includes this process. Only an entry with a different Id
                    // that started earlier means another copy is running, so of two copies
                    // started together the later one closes and the earlier one keeps running.
                    if (prevProcess.Length > 0)
                    {
                        foreach (var item in prevProcess)
                        {
                            Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                            HelpDeskInstallerLog.WriteLogFile("prevProcess.Id =" + item.Id.ToString());
                            HelpDeskInstallerLog.WriteLogFile("currentProcess.Id = " + currentProcess.Id.ToString());
                            if ((item.Id != currentProcess.Id) && (item.StartTime < currentProcess.StartTime))
                            {
                                currentProcess.Kill();
                                HelpDeskInstallerLog.WriteLogFile("Already one Process running so closing new Process");
                                System.Environment.Exit(0);
                                Application.Current.Shutdown();
                            }
                        }
                    }
                    HelpDeskInstallerLog.WriteLogFile("Check Mutex End");
                }
                catch (Exception Exx)
                {
                    HelpDeskInstallerLog.WriteLogFile("Ex @ Check Already one Process running " + Exx.ToString());
                }



                // This is reached when no older copy was found or when the check threw, so the
                // exception hooks and the main window belong to the surviving copy.
                SetupExceptionHandling();
                MainWindow mainWindow = new MainWindow();
                mainWindow.Show();
            }
            catch (Exception Ex)
            {
                HelpDeskInstallerLog.WriteLogFile("Ex @  Application_Startup " + Ex.ToString());
            }


        }

        

    }
}
