using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
    /// <summary>
    /// Topics of the application's help; each is a section of the help page.
    /// </summary>
    public static class HelpHTML
    {
        public const string IDH_Logo = "Logo";
        public const string IDH_LegalNotices = "LegalNotices";
        public const string IDH_ImproveSoftware = "ImproveSoftware";
        public const string IDH_JobEmailNotification = "JobEmailNotification";
        public const string IDH_SnmpSettings = "SnmpSettings";
        public const string IDH_LockSettings = "LockSettings";
        public const string IDH_DeviceStatus = "DeviceStatus";
        public const string IDH_SettingDeviceOptions = "SettingDeviceOptions";
        public const string IDH_SettingPunchOptions = "SettingPunchOptions";
        public const string IDH_SettingMemory = "SettingMemory";
        public const string IDH_SettingRAM = "SettingRAM";
        public const string IDH_AutoConfiguration = "AutoConfiguration";
        public const string IDH_DeviceDiscovery = "DeviceDiscovery";
    }

    /// <summary>
    /// Opens a topic of the help that ships with the application (Help\&lt;language&gt;\DeviceSettings.htm)
    /// in the default browser.
    /// </summary>
    public static class HelpProvider
    {
        /// <summary>
        /// The UI language, which chooses the help folder; English is the fallback.
        /// </summary>
        public static readonly string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        /// <summary>
        /// Shows the help page at the topic's section.
        /// </summary>
        public static void DisplayHTML(string topic)
        {
            string helpRoot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help");
            string page = Path.Combine(helpRoot, lang, "DeviceSettings.htm");
            if (!File.Exists(page))
            {
                page = Path.Combine(helpRoot, "en", "DeviceSettings.htm");
            }
            Process.Start(new ProcessStartInfo(new Uri(page).AbsoluteUri + "#" + topic) { UseShellExecute = true });
        }
    }
}
