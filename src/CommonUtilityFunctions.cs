/*
 * Shows the application's modal message box and returns true for OK and false for Cancel. It
 * chooses placement and ownership from the parent window's state, and it dims a parent that is not
 * visible while the box is open.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace HelpDeskInstaller
{
    public class CommonUtilityFunctions
    {
        public static bool ShowMsgBox(Window parent, string displayString, int displayType = 1, string header = "")
        {
            bool result = false;

            RPCMessageBox msgBox = new RPCMessageBox(displayString, displayType, header);
            msgBox.ShowInTaskbar = false;
            // A null or visible parent gets a screen-centered, unowned box with its own taskbar
            // button. Only the two branches below set an owner, lower the parent's opacity to 0.7
            // and block its hit testing.
            if ((parent == null) || parent.IsVisible)
            {
                msgBox.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                msgBox.ShowInTaskbar = true;
            }
            else if (parent.WindowState == WindowState.Minimized)
            {
                msgBox.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                msgBox.Owner = parent;
                parent.Opacity = 0.7;
                parent.IsHitTestVisible = false;
            }
            else
            {
                msgBox.Owner = parent;
                msgBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                parent.Opacity = 0.7;
                parent.IsHitTestVisible = false;
            }
            result = (bool)msgBox.ShowDialog();
            // Undoes the dimming for every non-null parent, including the first branch, where
            // nothing was dimmed.
            if (parent != null)
            {
                parent.Opacity = 1;
                parent.IsHitTestVisible = true;
            }
            return result;
        }
    }
}
