/*
 * The main window passes user input to two dialogs and shows what they return in txtResult.
 */
using System;
using System.Linq;
using System.Windows;
using Telegreeting.Model;

namespace Telegreeting
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void btnExtensions_Click(object sender, RoutedEventArgs e)
        {
            FringVoice fv = new FringVoice();
            // Splits on commas and drops empty pieces, so "101,,102 " gives 101 and 102 after
            // trimming; each new Extension starts with Flag false.
            foreach (string number in txtExtensions.Text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                fv.ExtensionList.Add(new Extension { Number = number.Trim() });
            }
            if (new SetFringDlg(fv).ShowDialog() == true)
            {
                // Joins only the flagged extensions; string.Join uses Extension.ToString, so the
                // text is just the numbers.
                txtResult.Text = string.Join(",", fv.ExtensionList.Where(x => x.Flag));
            }
        }

        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            if (new UploadFilesDlg(string.Empty, false).ShowDialog() == true)
            {
                // Reads the shared App fields only when the dialog returned true.
                txtResult.Text = string.Format("{0} ({1}): {2}", App.selDevices.Address, App.selDevices.Type, App.upFilePath);
            }
        }
    }
}
