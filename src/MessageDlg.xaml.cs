/*
 * A message box window: the constructor picks a system icon and the visible buttons from the
 * MessageBoxImage and MessageBoxButton values, and Message reads or writes the shown text. OK
 * closes with DialogResult true and Cancel with false, so ShowDialog returns those values to the
 * caller.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Telegreeting
{
    public partial class MessageDlg : Window
    {
        public string Message
        {
            get
            {
                return txtMessage.Text;
            }
            set
            {
                txtMessage.Text = value;
            }
        }

        public MessageDlg(MessageBoxImage image, MessageBoxButton button)
        {
            InitializeComponent();
            Icon icon = null;
            // Only MessageBoxImage.None matches no case, because Hand, Stop, Exclamation and
            // Asterisk share values with the listed members; it leaves imgIcon unset.
            switch (image)
            {
                case MessageBoxImage.Error: icon = SystemIcons.Error; break;
                case MessageBoxImage.Question: icon = SystemIcons.Question; break;
                case MessageBoxImage.Warning: icon = SystemIcons.Warning; break;
                case MessageBoxImage.Information: icon = SystemIcons.Information; break;
            }
            if (icon != null)
            {
                // Converts the GDI icon handle into a WPF BitmapSource so that the Image control
                // can show it.
                imgIcon.Source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            // Yes and No take the place of OK together; for example, YesNoCancel shows Yes, No and
            // Cancel, while OK shows only OK.
            bool yesNo = button == MessageBoxButton.YesNo || button == MessageBoxButton.YesNoCancel;
            btnYes.Visibility = yesNo ? Visibility.Visible : Visibility.Collapsed;
            btnNo.Visibility = btnYes.Visibility;
            btnOK.Visibility = yesNo ? Visibility.Collapsed : Visibility.Visible;
            // Cancel does not depend on the Yes/No choice; it shows only for OKCancel and
            // YesNoCancel.
            btnCancel.Visibility = button == MessageBoxButton.OKCancel || button == MessageBoxButton.YesNoCancel ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
