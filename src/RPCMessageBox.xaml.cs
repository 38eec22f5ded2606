/*
 * Modal confirmation box whose OK and Cancel buttons close it with DialogResult true or false,
 * which is the value ShowMsgBox returns. Its buttons switch the application-wide cursor to a hand
 * on hover and back to the arrow on leave, unless the window shows the wait cursor. Pressing the
 * left button on the window lets the user drag it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace HelpDeskInstaller
{
    public partial class RPCMessageBox : Window
    {

        public RPCMessageBox(string displayString, int displayType = 1, string header = "")
        {
            InitializeComponent();
            rpcLabel.Text = displayString;

            // A null or empty header falls back to the default title.
            headingLabel.Content = string.IsNullOrEmpty(header) ? "HelpDesk Confirmation" : header;
           
          
        }
        private void rpcMsgOk_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
            DialogResult = true;
            Close();
        }

        private void rpcMsgCancel_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// OverrideCursor is application-wide, so the matching MouseLeave resets it to the arrow,
        /// and a click clears it before the box closes.
        /// </summary>
        private void rpcMsgCancel_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.Cursor != System.Windows.Input.Cursors.Wait)
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
        }

        private void rpcMsgCancel_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.Cursor != System.Windows.Input.Cursors.Wait)
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void rpcMsgOk_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.Cursor != System.Windows.Input.Cursors.Wait)
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
        }

        private void rpcMsgOk_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.Cursor != System.Windows.Input.Cursors.Wait)
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// DragMove runs a move loop while the left button stays down, and this handler fires only
        /// on a left-button press, which DragMove requires.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
