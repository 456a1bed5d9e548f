/*
 * Shows a draggable dialog, owned by the main window, that lists the extensions of the given
 * FringVoice so the user can tick them. The select-all box sets Flag on every Extension in that
 * same list. OK closes with DialogResult true, so the caller can then read the flags on the
 * objects it passed in.
 */
using log4net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telegreeting.Model;
using Telegreeting.Utils;

namespace Telegreeting
{
    public partial class SetFringDlg : Window
    {
        private FringVoice fvoice;

        public SetFringDlg(FringVoice fv)
        {
            InitializeComponent();
            Owner = App.Current.MainWindow;
            fvoice = fv;
            // The list control is given the caller's own collection, not a copy.
            this.lbxExtension.ItemsSource = fvoice.ExtensionList;
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing this way leaves DialogResult unset, so ShowDialog returns false to the
            // caller.
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void cbxSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            // Writes Flag on the caller's own Extension objects, so the change stays even if the
            // dialog is then closed without OK.
            foreach (Extension item in fvoice.ExtensionList)
            {
                item.Flag = true;
            }
        }

        private void cbxSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (Extension item in fvoice.ExtensionList)
            {
                item.Flag = false;
            }
        }
    }
}
