/*
 * Lets the user pick a wave or tar.gz file and a target device, then closes with DialogResult
 * true, leaving the path in App.upFilePath and the device in App.selDevices. The device either
 * comes from a combo box filled from the SQLite devices table, or from a login. A login sends the
 * entered address and password in an HTTP query, reads the device type from the XML reply, and
 * inserts or updates that device in the table before the list is reloaded. Upload stays disabled
 * until a device is picked or a login succeeds.
 */
using log4net;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telegreeting.Model;
using Telegreeting.Utils;
using System.Xml;
using System.Windows.Threading;

namespace Telegreeting
{
    public partial class UploadFilesDlg : Window
    {
        /// <summary>
        /// Rebuilt from every row of the devices table when the window loads and after each
        /// successful login; it is the combo box's item source.
        /// </summary>
        private ObservableCollection<Model.Devices> DevicesList;
        private string fileName;

        /// <summary>
        /// The file path is copied into the file name box when the window loads; hideScanButton,
        /// true by default, collapses the browse button.
        /// </summary>
        public UploadFilesDlg(string file, bool hideScanButton = true)
        {
            InitializeComponent();
            Owner = App.Current.MainWindow;
            fileName = file;
            if (hideScanButton)
            {
                btnScan.Visibility = Visibility.Collapsed;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// Switching to the existing-device view clears the selection and disables Upload, so a
        /// device must be picked again before uploading.
        /// </summary>
        private void rbnHaveDevice_Checked(object sender, RoutedEventArgs e)
        {
            this.gridUpload.Visibility = Visibility.Visible;
            this.gridAddDevice.Visibility = Visibility.Collapsed;
            this.cbxDevices.SelectedIndex = -1;
            this.btnUpload.IsEnabled = false;
        }

        /// <summary>
        /// Re-enables Login, which a successful login disables, and clears any earlier login
        /// message.
        /// </summary>
        private void rbnAddDevice_Checked(object sender, RoutedEventArgs e)
        {
            this.gridUpload.Visibility = Visibility.Collapsed;
            this.gridAddDevice.Visibility = Visibility.Visible;
            this.btnLogin.IsEnabled = true;
            this.btnUpload.IsEnabled = false;
            lblLoginRemd.Content =  "";
        }

        private void btnScan_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.InitialDirectory = App.Config.CUSTOM_PATH + "\\Voice";
            dialog.Filter = "Wave files(*.wav)|*.wav|tar.gz files(*.tar.gz)|*.tar.gz";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtFileName.Text = dialog.FileName;
            }
        }

        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            // Only an empty box is rejected here; a box holding only spaces passes and is stored
            // trimmed.
            if (string.IsNullOrEmpty(txtFileName.Text))
            {
                return;
            }
            // Archive files are only accepted for the four device types named below; for any other
            // type a message is shown and the dialog stays open so another file or device can be
            // chosen.
            if (txtFileName.Text.Trim().EndsWith(".tar.gz"))
            {
                if (!App.selDevices.Type.Equals("OM50") && !App.selDevices.Type.Equals("OM20") && !App.selDevices.Type.Equals("OM80_16M") && !App.selDevices.Type.Equals("OM200G"))
                {
                    MessageDlg msgDlg = new MessageDlg(MessageBoxImage.Information, MessageBoxButton.OK)
                    {
                        Message = Application.Current.FindResource("strRemd101").ToString(),
                        Owner = this
                    };
                    msgDlg.ShowDialog();

                    return;
                }
            }
            // The result is handed on through the shared App.upFilePath, with App.selDevices
            // already holding the target device.
            App.upFilePath = txtFileName.Text.Trim();
            this.DialogResult = true;
            this.Close();
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                lblLoginRemd.Content = "";
                string url;
                if (txtAddress.Text.Contains("http"))
                {
                    url = string.Format("{0}/xml?method=gw.config.get&id=640&pass={1}", txtAddress.Text, txtPassword.Password);
                }
                else
                {
                    url = string.Format("http://{0}/xml?method=gw.config.get&id=640&pass={1}", txtAddress.Text, txtPassword.Password);
                }
                // Logs the URL cut just after the pass= marker, with asterisks in place of the
                // password.
                App.log.Debug(url.Substring(0, url.IndexOf("&id=640&pass=") + "&id=640&pass=".Length) + "***");
                WebClient wc = new WebClient();
                wc.DownloadDataCompleted += Wc_DownloadDataCompleted;
                // DownloadDataAsync returns at once, so the catch below only sees errors raised
                // while building the request, such as a malformed Uri; the reply is handled in
                // Wc_DownloadDataCompleted, raised on the thread that started the call, which lets
                // it update controls directly.
                wc.DownloadDataAsync(new Uri(url));
            }
            catch (Exception ex)
            {
                lblLoginRemd.Visibility = Visibility.Visible;
                lblLoginRemd.Content = string.Format(Application.Current.FindResource("strRemd89").ToString());
                App.log.Error(ex);
            }
        }

        private void Wc_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            // Network and HTTP failures show the generic login failure message.
            if (e.Error != null)
            {
                lblLoginRemd.Visibility = Visibility.Visible;
                lblLoginRemd.Content = string.Format(Application.Current.FindResource("strRemd89").ToString());
                App.log.Error(e.Error);
            }
            else
            {
                try
                {
                    String str = System.Text.Encoding.UTF8.GetString(e.Result);
                    App.log.Debug(str);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(str);
                    // Expects an rsp root with a stat attribute; a missing attribute counts as an
                    // empty status and shows nothing, while a missing root throws and reaches the
                    // generic message in the catch.
                    XmlNode node = doc.SelectSingleNode("/rsp");
                    XmlAttribute attribute = node.Attributes["stat"];
                    string stat = attribute == null ? "" : attribute.Value;
                    if (stat.Equals("ok"))
                    {
                        // Only the first item under config is read, and only when its id is the
                        // 640 that was asked for; otherwise nothing changes and Login stays
                        // enabled.
                        XmlNode item = node.SelectSingleNode("config").SelectSingleNode("item");
                        if (item != null)
                        {
                            string id = item.GetAttribute("id", "").Trim();
                            if (id.Equals("640"))
                            {
                                string val = item.GetAttribute("value", "").Trim();
                                string type = val;
                                // The type is the text before the first bracket, e.g. ABC(1.2)
                                // gives ABC; a value with no bracket, or starting with one, is
                                // used whole.
                                if (val.IndexOf("(") > 0)
                                {
                                    type = val.Substring(0, val.IndexOf("("));
                                }

                                // A new Devices object becomes the selected device, so Upload can
                                // go ahead without a pick in the combo box; its Id and Name are
                                // not set here.
                                App.selDevices = new Model.Devices();
                                App.selDevices.Address = txtAddress.Text.Trim();
                                App.selDevices.Password = txtPassword.Password.Trim();
                                App.selDevices.Type = type;
                                lbllogintype.Content = App.selDevices.Type;
                                // Single quotes in the address and type are doubled because they
                                // are placed inside quoted SQL literals; the address alone decides
                                // between update and insert, and the name is written as empty
                                // either way.
                                string strSQL = string.Format("SELECT * FROM devices WHERE address='{0}';", txtAddress.Text.Trim().Replace("'", "''"));
                                if (DbHelperSQLite.Exists(strSQL))
                                {
                                    // The password is stored DES-encrypted with the key passed
                                    // here; UpdateDeviceList decrypts it with the same key, so the
                                    // two must stay the same.
                                    strSQL = string.Format("UPDATE devices SET name='{0}',type='{1}',password='{2}' WHERE address='{3}';", "", type.Replace("'", "''"), Encrypt.EncryptDES(txtPassword.Password.Trim(), "CHANGEME"), txtAddress.Text.Trim().Replace("'", "''"));
                                    App.log.Debug(strSQL);
                                    DbHelperSQLite.ExecuteSql(strSQL);
                                }
                                else
                                {
                                    strSQL = string.Format("INSERT INTO devices (name,address,type,password) VALUES('{0}','{1}','{2}','{3}');", "", txtAddress.Text.Trim().Replace("'", "''"), type.Replace("'", "''"), Encrypt.EncryptDES(txtPassword.Password.Trim(), "CHANGEME"));
                                    App.log.Debug(strSQL);
                                    DbHelperSQLite.ExecuteSql(strSQL);
                                }

                                // Success disables Login until the add-device option is checked
                                // again, which re-enables it.
                                this.btnUpload.IsEnabled = true;
                                this.btnLogin.IsEnabled = false;
                                lblLoginRemd.Content = string.Format(Application.Current.FindResource("strRemd71").ToString());
                                UpdateDeviceList();
                            }
                        }
                    }
                    else if (stat.Equals("fail"))
                    {
                        // Only error code 3 gets a message, the strErrPasswd text; other codes,
                        // and statuses other than ok or fail, leave the label as it was.
                        string code = node.SelectSingleNode("Error").GetAttribute("code", "").Trim();
                        if (code.Equals("3"))
                        {
                            lblLoginRemd.Visibility = Visibility.Visible;
                            lblLoginRemd.Content = string.Format(Application.Current.FindResource("strErrPasswd").ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.log.Error(ex);
                    lblLoginRemd.Visibility = Visibility.Visible;
                    lblLoginRemd.Content = string.Format(Application.Current.FindResource("strRemd89").ToString());
                }
            }
        }

        private void UpdateDeviceList()
        {
            // Columns are read by position as id, name, address, type and encrypted password, so
            // the devices table's column order must match; passwords are decrypted into the
            // in-memory objects.
            DevicesList = new ObservableCollection<Model.Devices>();
            string szSQL = "select * from devices";
            using (var r = DbHelperSQLite.ExecuteReader(szSQL))
            {
                while (r.Read())
                {
                    Model.Devices tmp = new Model.Devices();
                    tmp.Id = r.GetInt32(0);
                    tmp.Name = r.GetString(1);
                    tmp.Address = r.GetString(2);
                    tmp.Type = r.GetString(3);
                    tmp.Password = Utils.Encrypt.DecryptDES(r.GetString(4), "CHANGEME");
                    DevicesList.Add(tmp);
                }
            }
            // Replacing the item source drops the current selection; App.selDevices keeps whatever
            // the login set.
            cbxDevices.ItemsSource = DevicesList;
        }

        private void cbxDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, as when the existing-device option is checked, is ignored, so
            // App.selDevices keeps its last value.
            if (cbxDevices.SelectedItem != null)
            {
                App.selDevices = (Model.Devices)cbxDevices.SelectedItem;
                lbltype.Content = App.selDevices.Type;
                this.btnUpload.IsEnabled = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The path given to the constructor is shown only once the window has loaded, and the
            // device list is read from the database at this point.
            this.txtFileName.Text = fileName;
            UpdateDeviceList();
        }
    }
}
