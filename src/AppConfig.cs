/*
 * Keeps application settings as strings in telegreeting.ini beside the executable, using the ANSI
 * Win32 profile-string functions from kernel32. The constructor sets the file path and creates the
 * file if it is missing, so it runs before any access. Each property reads or writes its key
 * directly in the file on every access, with no cache, so a value that is set is seen by the next
 * get. A key that is absent gives that property's default, and a failed write is only logged.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

// v3.0.0 2018/12/17 12:14:10
namespace Telegreeting
{
    /// <summary>
    /// Read and write ini config
    /// </summary>
    class AppConfig
    {
        /// <summary>
        /// Full path of the ini file, set once in the constructor and passed to every profile call.
        /// </summary>
        private string FileName;

        [DllImport("kernel32")]
        private static extern bool WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, Byte[] retVal, int size, string filePath);

        /// <summary>
        /// Each setting is kept as text, so flags arrive as strings and callers compare or parse
        /// them.
        /// </summary>
        public String AutoRun
        {
            get
            {
                return ReadString("Login", "AutoRun", "");
            }
            set
            {
                WriteString("Login", "AutoRun", value);
            }
        }

        public String FirstRun
        {
            get
            {
                return ReadString("Login", "FirstRun", "");
            }
            set
            {
                WriteString("Login", "FirstRun", value);
            }
        }

        public String AutoCheckNew
        {
            get
            {
                // The only Login key with a default other than empty: it reads as "true" until a
                // value is written.
                return ReadString("Login", "AutoCheckNew", "true");
            }
            set
            {
                WriteString("Login", "AutoCheckNew", value);
            }
        }

        public String MinimizetoTray
        {
            get
            {
                return ReadString("Login", "MinimizetoTray", "");
            }
            set
            {
                WriteString("Login", "MinimizetoTray", value);
            }
        }

        public String UpFileDate
        {
            get
            {
                return ReadString("Login", "UpFileDate", "");
            }
            set
            {
                WriteString("Login", "UpFileDate", value);
            }
        }

        public String CUSTOM_PATH
        {
            get
            {
                return ReadString("Settigns", "CUSTOM_PATH", AppDomain.CurrentDomain.BaseDirectory);
            }
            set
            {
                WriteString("Settigns", "CUSTOM_PATH", value);
            }
        }

        public String TTS_PATH
        {
            get
            {
                // The default is built from the base directory, which ends in a separator, so it
                // becomes <base>Voice\TTS.
                return ReadString("Settigns", "TTS_PATH", AppDomain.CurrentDomain.BaseDirectory + "Voice\\TTS");
            }
            set
            {
                WriteString("Settigns", "TTS_PATH", value);
            }
        }

        /// <summary>
        /// Write Ini file
        /// </summary>
        /// <param name="Section">Section</param>
        /// <param name="Ident">Ident</param>
        /// <param name="Value">Value</param>
        public void WriteString(string Section, string Ident, string Value)
        {
            // The API returns false when the write fails; the error is logged and not raised.
            if (!WritePrivateProfileString(Section, Ident, Value, this.FileName))
            {
                App.log.Error("Write ini File error");
            }
        }

        /// <summary>
        /// Read Ini file
        /// </summary>
        /// <param name="Section">Section</param>
        /// <param name="Ident">Ident</param>
        /// <param name="Default">Default</param>
        /// <returns>Ini file section Ident value</returns>
        public string ReadString(string Section, string Ident, string Default)
        {
            Byte[] Buffer = new Byte[65535];
            // bufLen is the count of characters the API copied, not counting the terminator; a
            // missing key yields the Default text.
            int bufLen = GetPrivateProfileString(Section, Ident, Default, Buffer, 65535, this.FileName);
            // Code page 0 is the system ANSI code page, matching the ANSI variant that DllImport
            // uses by default.
            string s = System.Text.Encoding.GetEncoding(0).GetString(Buffer);
            string result = s.Substring(0, bufLen);
            // s ends with the zero left in the buffer's final byte, so this strips that character
            // from both ends before the whitespace trim.
            result = result.Trim(s.ToCharArray(s.Length - 1, 1));
            return result.Trim();
        }
        /// <summary>
        /// Initialize class
        /// </summary>
        public AppConfig()
        {
            // BaseDirectory is the folder of the running application, not the current working
            // directory.
            this.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "telegreeting.ini");
            if (!File.Exists(this.FileName))
            {
                // A new file gets a single "#Config" line in the default encoding, so later
                // profile calls find an existing file.
                StreamWriter objStreamWriter = new StreamWriter(FileName, false, System.Text.Encoding.Default);
                try
                {
                    //setup the file with basic info
                    objStreamWriter.Write("#Config");
                    objStreamWriter.Close();
                }
                catch
                {
                    // Write or close failures are logged and not raised, so construction still
                    // completes.
                    App.log.Error("conf.ini not exist");
                }
            }
        }

        public void LoadConfig()
        {
        }

        public void SaveConfig()
        {
        }

    }
}
