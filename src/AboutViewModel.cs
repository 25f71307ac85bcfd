/*
 * Builds the text and flags that the About window shows, using GlobalSettings and the file version
 * of the running assembly. The constructor fills the three name and version strings once, so they
 * keep their construction-time values. The title, print-center name and the two flags read
 * GlobalSettings on every get.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Jalrovik.Driver.DeviceSettingsApp.Properties;

namespace Jalrovik.Driver.DeviceSettingsApp
{
    /// <summary>
    /// About Window's View Model class.
    /// </summary>
    public class AboutViewModel
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AboutViewModel()
        {
            LoadDriverName();
            LoadDriverVersion();
            LoadApplicationVersion();
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Load the Driver Name from the global settings.
        /// </summary>
        private void LoadDriverName()
        {
            // OEM builds show one generic name no matter which output type is set.
            if (GlobalSettings.IsOEM)
            {
                DriverName = "Printing System";
            }
            else
            {
                // String.Equals is an exact, case-sensitive match, so an OutputType of "pcl6" or
                // "PCL6 Ex" gets the XPS label.
                DriverName = (GlobalSettings.OutputType.Equals("PCL6")) ? "KX (PCL6) DRIVER" : "KX (XPS) DRIVER";
            }
        }

        /// <summary>
        /// Load the Driver Version from the local file resources.
        /// </summary>
        private void LoadDriverVersion()
        {
            // The localized prefix and the version from GlobalSettings are joined with one space.
            DriverVersion =
                Properties.Resources.DriverVersion + " " + GlobalSettings.DriverVersion;
        }

        private void LoadApplicationVersion()
        {
            // Reads the Win32 version resource of the file the running assembly was loaded from,
            // so this is the file version and not the assembly version.
            FileVersionInfo fileVersionInfo =
                FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            ApplicationVersion =
                Properties.Resources.ApplicationVersion + " " + fileVersionInfo.FileVersion;
        }

        #endregion

        #region Public Properties

        public string DriverName { get; private set; }
        public string DriverVersion { get; private set; }
        public string ApplicationVersion { get; private set; }

        public string AboutTitle
        {
            get
            {
                // OEM builds get an empty title.
                return (GlobalSettings.IsOEM) ? string.Empty : Properties.Resources.About;
            }
        }
        public string DriverNameAPS
        {
            get
            {
                return (GlobalSettings.IsOEM) ?  "TA/CALSANIA Print Center" : "JALROVIK Print Center";
            }
        }

        public bool IsJalrovik
        {
            get
            {
                // This is the negation of IsOEM, so exactly one of the two flags is true.
                return (!GlobalSettings.IsOEM);
            }
        }
        public bool IsOEM
        {
            get
            {
                return (GlobalSettings.IsOEM);
            }
        }
        #endregion Public Properties		
    }
}
