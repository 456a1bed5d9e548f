/*
 * Holds process-wide state: a logger configured once from application config, the settings, and
 * the device and file path that MainWindow reads after an upload.
 */
using log4net;
using System.Windows;

[assembly: log4net.Config.XmlConfigurator(Watch = false)]

namespace Telegreeting
{
    public partial class App : Application
    {
        public static readonly ILog log = LogManager.GetLogger(typeof(App));
        internal static AppConfig Config = new AppConfig();
        public static Model.Devices selDevices;
        public static string upFilePath;
    }
}
