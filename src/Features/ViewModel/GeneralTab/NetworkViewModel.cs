using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using System.Collections.Generic;
using System.Management;
using System.Management.Automation;
using System.Windows;
using Jalrovik.Driver.DeviceSettingsApp.Features.View.LockSettingsTab;
using Jalrovik.Driver.DeviceSettingsApp.Features.Model;
using Jalrovik.Driver.DeviceSettingsApp.Properties;
using System;
using Microsoft.Win32;


namespace Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.GeneralTab
{
    /// <summary>
    /// View-model for Network features tab
    /// </summary>
    public class NetworkViewModel : PrinterPropertiesViewModel
    {
        #region enumerators
        /// <summary>
        /// Selection of SNMP version
        /// </summary>
        public enum SNMPSettingsEnum
        {
            /// <summary>
            /// SNMP V1/V2
            /// </summary>
            v1v2 = 0,
            /// <summary>
            /// SNMP V3
            /// </summary>
            v3 = 1
        };

        /// <summary>
        /// Type of SNMP v3 authentication.
        /// </summary>
        public enum SNMPv3AuthenticationEnum
        {
            /// <summary>
            /// No authentication.
            /// </summary>
            none = 0,
            /// <summary>
            /// MD5 authentication.
            /// </summary>
            md5 = 1,
            /// <summary>
            /// SHA-1 authentication.
            /// </summary>
            sha1 = 2
        };

        /// <summary>
        /// Algorithm for privacy encryption in SNMP v3.
        /// </summary>
        public enum SNMPv3PrivacyEnum
        {
            /// <summary>
            /// No privacy encryption.
            /// </summary>
            none = 0,
            /// <summary>
            /// Data Encryption Standard.
            /// </summary>
            des = 1,
            /// <summary>
            /// Advanced Encryption Standard.
            /// </summary>
            aes = 2
        };
        #endregion
        /// <summary>
        /// String with allowed character in equal network settings.
        /// </summary>
        private const string _SnmpCharacters = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ!#$%&'()+-.=@[]^_`{}~ ";

        /// <summary>
        /// String containing allowed characters for SNMP settings.
        /// </summary>
        public string ValidSnmpCharacters
        {
            get
            {
                return _SnmpCharacters;
            }
        }

        #region UI Elements
        private SNMPSettingsEnum _SnmpSetting;
        /// <summary>
        /// The <see cref="SnmpSetting" /> property's name.
        /// </summary>
        protected const string SnmpSettingProperty = "SnmpSetting";
        /// <summary>
        /// Sets and gets the SnmpSetting property.
        /// </summary>
        public SNMPSettingsEnum SnmpSetting
        {
            get { return _SnmpSetting; }
            set
            {
                _SnmpSetting = value;

                if (this._SnmpSetting == SNMPSettingsEnum.v1v2)
                {
                    SNMPv1v2Enabled = true;
                    SNMPv3Enabled = false;
                    if (string.IsNullOrWhiteSpace(Snmpv1v2ReadCommunityName))
                    {
                        Snmpv1v2ReadCommunityName = "public";
                    }
                    if (string.IsNullOrWhiteSpace(Snmpv1v2WriteCommunityName))
                    {
                        Snmpv1v2WriteCommunityName = "public";
                    }
                }
                else
                {
                    SNMPv1v2Enabled = false;
                    SNMPv3Enabled = true;
                }
                SetPropertyValue(SnmpSettingProperty, System.Enum.GetName(typeof(SNMPSettingsEnum), value));
                RaisePropertyChanged(SnmpSettingProperty);
            }
        }

        private string _Snmpv1v2ReadCommunityName;
        /// <summary>
        /// The <see cref="Snmpv1v2ReadCommunityName" /> property's name.
        /// </summary>
        protected const string Snmpv1v2ReadCommunityNameProperty = "Snmpv1v2ReadCommunityName";
        /// <summary>
        /// Sets and gets the Snmpv1v2ReadCommunityName property.
        /// </summary>
        public string Snmpv1v2ReadCommunityName
        {
            get { return _Snmpv1v2ReadCommunityName; }
            set
            {
                if (_Snmpv1v2ReadCommunityName == value)
                {
                    return;
                }
                _Snmpv1v2ReadCommunityName = value;
                SetPropertyValue(Snmpv1v2ReadCommunityNameProperty, value);
                RaisePropertyChanged(Snmpv1v2ReadCommunityNameProperty);
            }
        }

        private string _Snmpv1v2WriteCommunityName;
        /// <summary>
        /// The <see cref="Snmpv1v2WriteCommunityName" /> property's name.
        /// </summary>
        protected const string Snmpv1v2WriteCommunityNameProperty = "Snmpv1v2WriteCommunityName";
        /// <summary>
        /// Sets and gets the Snmpv1v2WriteCommunityName property.
        /// </summary>
        public string Snmpv1v2WriteCommunityName
        {
            get { return _Snmpv1v2WriteCommunityName; }
            set
            {
                if (_Snmpv1v2WriteCommunityName == value)
                {
                    return;
                }

                _Snmpv1v2WriteCommunityName = value;
                SetPropertyValue(Snmpv1v2WriteCommunityNameProperty, value);
                RaisePropertyChanged(Snmpv1v2WriteCommunityNameProperty);
            }
        }

        private bool _Snmpv3AuthenticationBool;
        /// <summary>
        /// The Snmpv3AuthenticationBool property's name.
        /// </summary>
        protected const string Snmpv3AuthenticationBoolProperty = "Snmpv3AuthenticationBool";
        /// <summary>
        /// Sets and gets the Snmpv3AuthenticationBool property.
        /// </summary>
        public bool Snmpv3AuthenticationBool
        {
            get { return _Snmpv3AuthenticationBool; }
            set
            {
                _Snmpv3AuthenticationBool = value;
                if(!_Snmpv3AuthenticationBool)
                {
                    Snmpv3Authentication = SNMPv3AuthenticationEnum.md5;
                    AuthenticationEnabled = false;
                    PrivacyCheckEnabled = false;
                    PrivacyEnabled = false;
                    Snmpv3PrivacyBool = false;

                    SetPropertyValue(Snmpv3AuthenticationProperty, System.Enum.GetName(typeof(SNMPv3AuthenticationEnum), SNMPv3AuthenticationEnum.none));
                }
                else
                {
                    Snmpv3Authentication = SNMPv3AuthenticationEnum.md5;
                    AuthenticationEnabled = true;
                    PrivacyCheckEnabled = true;
                    PrivacyEnabled = false;
                }
                RaisePropertyChanged(Snmpv3AuthenticationBoolProperty);
            }
        }

        private SNMPv3AuthenticationEnum _Snmpv3Authentication;
        /// <summary>
        /// The <see cref="Snmpv3Authentication" /> property's name.
        /// </summary>
        /// 
        protected const string Snmpv3AuthenticationProperty = "Snmpv3Authentication";
        /// <summary>
        /// Sets and gets the Snmpv3Authentication property.
        /// </summary>
        public SNMPv3AuthenticationEnum Snmpv3Authentication
        {
            get { return _Snmpv3Authentication; }
            set
            {
                _Snmpv3Authentication = value;
                SetPropertyValue(Snmpv3AuthenticationProperty, System.Enum.GetName(typeof(SNMPv3AuthenticationEnum), value));
                RaisePropertyChanged(Snmpv3AuthenticationProperty);
            }
        }

        private bool _Snmpv3PrivacyBool;
        /// <summary>
        /// The <see cref="Snmpv3PrivacyBool" /> property's name.
        /// </summary>
        protected const string Snmpv3PrivacyBoolProperty = "Snmpv3PrivacyBool";
        /// <summary>
        /// Sets and gets the Snmpv3PrivacyBool property.
        /// </summary>
        public bool Snmpv3PrivacyBool
        {
            get { return _Snmpv3PrivacyBool; }
            set
            {
                _Snmpv3PrivacyBool = value;
                if (!_Snmpv3PrivacyBool)
                {
                    Snmpv3Privacy = SNMPv3PrivacyEnum.des;
                    PrivacyEnabled = false;
                    SetPropertyValue(Snmpv3PrivacyProperty, System.Enum.GetName(typeof(SNMPv3PrivacyEnum), SNMPv3PrivacyEnum.none));
                }
                else
                {
                    Snmpv3Privacy = SNMPv3PrivacyEnum.des;
                    PrivacyEnabled = true;
                }
                
                RaisePropertyChanged(Snmpv3PrivacyBoolProperty);
            }
        }

        private SNMPv3PrivacyEnum _Snmpv3Privacy;
        /// <summary>
        /// The <see cref="Snmpv3Privacy" /> property's name.
        /// </summary>
        protected const string Snmpv3PrivacyProperty = "Snmpv3Privacy";
        /// <summary>
        /// Sets and gets the Snmpv3Privacy property.
        /// </summary>
        public SNMPv3PrivacyEnum Snmpv3Privacy
        {
            get { return _Snmpv3Privacy; }
            set
            {
                _Snmpv3Privacy = value;
                SetPropertyValue(Snmpv3PrivacyProperty, System.Enum.GetName(typeof(SNMPv3PrivacyEnum), value));
                RaisePropertyChanged(Snmpv3PrivacyProperty);
            }
        }




        private string _snmpv3UserName;
        /// <summary>
        /// The <see cref="Snmpv3UserName" /> property's name.
        /// </summary>
        protected const string Snmpv3UserNameProperty = "Snmpv3UserName";
        /// <summary>
        /// Sets and gets the Snmpv3UserName property.
        /// </summary>
        public string Snmpv3UserName
        {
            get { return _snmpv3UserName; }
            set
            {
                if (_snmpv3UserName == value)
                {
                    return;
                }

                _snmpv3UserName = value;
                SetPropertyValue(Snmpv3UserNameProperty, value);
                RaisePropertyChanged(Snmpv3UserNameProperty);
            }
        }

        private string _snmpv3Password;
        /// <summary>
        /// The <see cref="Snmpv3Password" /> property's name.
        /// </summary>
        protected const string Snmpv3PasswordProperty = "Snmpv3Password";
        /// <summary>
        /// Sets and gets the Snmpv3 password property.
        /// </summary>
        public string Snmpv3Password
        {
            get { return _snmpv3Password; }
            set
            {
                if (_snmpv3Password == value)
                {
                    return;
                }

                _snmpv3Password = value;
                SetPropertyValue(Snmpv3PasswordProperty, value);
                RaisePropertyChanged(Snmpv3PasswordProperty);
            }
        }

        private bool _SNMPv1v2Enabled;
        /// <summary>
        /// The <see cref="SNMPv1v2Enabled" /> property's name.
        /// </summary>
        protected const string SNMPv1v2EnabledProperty = "SNMPv1v2Enabled";

        /// <summary>
        /// Determines if fields for SNMP v1v2 settings should be enabled.
        /// </summary>
        public bool SNMPv1v2Enabled
        {
            get { return _SNMPv1v2Enabled; }
            set
            {
                if (_SNMPv1v2Enabled == value)
                {
                    return;
                }
                _SNMPv1v2Enabled = value;
                RaisePropertyChanged(SNMPv1v2EnabledProperty);
            }
        }
        private bool _SNMPv3Enabled;
        /// <summary>
        /// The <see cref="SNMPv3Enabled" /> property's name.
        /// </summary>
        protected const string SNMPv3EnabledProperty = "SNMPv3Enabled";

        /// <summary>
        /// Determines if fields for SNMP v3 settings should be enabled.
        /// </summary>
        public bool SNMPv3Enabled
        {
            get { return _SNMPv3Enabled; }
            set
            {
                if (_SNMPv3Enabled == value)
                {
                    return;
                }
                _SNMPv3Enabled = value;
                RaisePropertyChanged(SNMPv3EnabledProperty);
            }
        }

        private bool _authenticationEnabled;
        /// <summary>
        /// The <see cref="AuthenticationEnabled" /> property's name.
        /// </summary>
        protected const string AuthenticationEnabledProperty = "AuthenticationEnabled";
        /// <summary>
        /// Determines if radio buttons for SNMP v3 authentication should be enabled.
        /// </summary>
        public bool AuthenticationEnabled
        {
            get { return _authenticationEnabled; }
            set
            {
                if (_authenticationEnabled == value)
                {
                    return;
                }

                _authenticationEnabled = value;
                RaisePropertyChanged(AuthenticationEnabledProperty);
            }
        }

        private bool _privacyCheckEnabled;
        /// <summary>
        /// The <see cref="PrivacyCheckEnabled" /> property's name.
        /// </summary>
        protected const string PrivacyCheckEnabledProperty = "PrivacyCheckEnabled";
        /// <summary>
        /// Determines if checkbox for SNMP v3 privacy should be enabled.
        /// </summary>
        public bool PrivacyCheckEnabled
        {
            get { return _privacyCheckEnabled; }
            set
            {
                if (_privacyCheckEnabled == value)
                {
                    return;
                }
                _privacyCheckEnabled = value;
                RaisePropertyChanged(PrivacyCheckEnabledProperty);
            }
        }

        private bool _privacyEnabled;
        /// <summary>
        /// The <see cref="PrivacyEnabled" /> property's name.
        /// </summary>
        protected const string PrivacyEnabledProperty = "PrivacyEnabled";
        /// <summary>
        /// Determines if radio buttons for SNMP v3 privacy should be enabled.
        /// </summary>
        public bool PrivacyEnabled
        {
            get { return _privacyEnabled; }
            set
            {
                if (_privacyEnabled == value)
                {
                    return;
                }

                _privacyEnabled = value;
                RaisePropertyChanged(PrivacyEnabledProperty);
            }
        }

        /// <summary>
        /// List of other found printers.
        /// </summary>
        protected List<SnmpPrinters> _otherModels;
        /// <summary>
        /// OtherModels bind.
        /// </summary>
        protected const string OtherModelsProperty = "OtherModels";
        /// <summary>
        /// Sets and gets the OtherModels property.
        /// </summary>
        public List<SnmpPrinters> OtherModels
        {
            get { return _otherModels; }
            set
            {
                if (_otherModels == value)
                {
                    return;
                }

                _otherModels = value;
                RaisePropertyChanged(OtherModelsProperty);
            }
        }
        #endregion
        /// <summary>
        /// Constructor (ViewModel)
        /// </summary>
        public NetworkViewModel()
        {
            //if universal driver chose not to be configured
            if (GlobalSettings.IsUPD && !GlobalSettings.IsUPDConfigured)
                return;

            InitializeFromQpBag();
        }


        #region Public functions

        /// <summary>
        /// Initialize SNMP settings bindings.
        /// </summary>
        public void InitializeSNMPSettings()
        {
            //SNMP v1v2 read community name
            Snmpv1v2ReadCommunityName = 
                (string)GetPropertyValue(Snmpv1v2ReadCommunityNameProperty);
            if (string.IsNullOrWhiteSpace(Snmpv1v2ReadCommunityName))
            {
                Snmpv1v2ReadCommunityName = "";
            }
            //SNMP v1v2 write community name
            Snmpv1v2WriteCommunityName = (string)GetPropertyValue(
                Snmpv1v2WriteCommunityNameProperty);
            if (string.IsNullOrWhiteSpace(Snmpv1v2WriteCommunityName))
            {
                Snmpv1v2WriteCommunityName = "";
            }
            //SNMP v3 user name
            Snmpv3UserName = (string)GetPropertyValue(Snmpv3UserNameProperty);
            if (string.IsNullOrWhiteSpace(Snmpv3UserName))
            {
                Snmpv3UserName = "";
            }
            //SNMP v3 password
            Snmpv3Password = (string)GetPropertyValue(Snmpv3PasswordProperty);
            if (string.IsNullOrWhiteSpace(Snmpv3Password))
            {
                Snmpv3Password = "";
            }

            //SNMPSettings
            string SnmpSettingsString = (string)GetPropertyValue(SnmpSettingProperty);
            if (SnmpSettingsString != "")
            {
                SNMPSettingsEnum SnmpSettingEnum = 
                    (SNMPSettingsEnum)System.Enum.Parse(typeof(SNMPSettingsEnum), 
                    SnmpSettingsString);
                if (System.Enum.IsDefined(typeof(SNMPSettingsEnum), SnmpSettingEnum) | 
                    SnmpSettingEnum.ToString().Contains(","))
                {
                    SnmpSetting = SnmpSettingEnum;
                }
                else
                {
                    SnmpSetting = SNMPSettingsEnum.v1v2;
                }
            }
            else
            {
                SnmpSetting = SNMPSettingsEnum.v1v2;
            } 
        }

        /// <summary>
        /// Initialize SNMPv3 settings bindings.
        /// </summary>
        public void InitializeSNMPv3Settings()
        {
            // Authentication
            string AuthenticationString = 
                (string)GetPropertyValue(Snmpv3AuthenticationProperty);
            if (AuthenticationString != "")
            {
                SNMPv3AuthenticationEnum AuthenticationEnum = 
                    (SNMPv3AuthenticationEnum)System.Enum.Parse(
                        typeof(SNMPv3AuthenticationEnum), AuthenticationString);
                if (System.Enum.IsDefined(
                    typeof(SNMPv3AuthenticationEnum), AuthenticationEnum) | 
                    AuthenticationEnum.ToString().Contains(","))
                {
                    if (AuthenticationEnum == SNMPv3AuthenticationEnum.none)
                    {
                        Snmpv3AuthenticationBool = false;
                    }
                    else
                    {
                        Snmpv3AuthenticationBool = true;
                        Snmpv3Authentication = AuthenticationEnum;
                    }
                }
                else
                {
                    Snmpv3AuthenticationBool = false;
                }
            }
            else
            {
                Snmpv3AuthenticationBool = false;
            }
            // Privacy
            string PrivacyString = 
                (string)GetPropertyValue(Snmpv3PrivacyProperty);
            if (PrivacyString != "")
            {
                SNMPv3PrivacyEnum PrivacyEnum = 
                    (SNMPv3PrivacyEnum)System.Enum.Parse(
                        typeof(SNMPv3PrivacyEnum), PrivacyString);
                if (System.Enum.IsDefined(
                    typeof(SNMPv3PrivacyEnum), PrivacyEnum) | 
                    PrivacyEnum.ToString().Contains(","))
                {
                    if (PrivacyEnum == SNMPv3PrivacyEnum.none)
                    {
                        Snmpv3PrivacyBool = false;
                    }
                    else
                    {
                        Snmpv3PrivacyBool = true;
                        Snmpv3Privacy = PrivacyEnum;
                    }
                }
                else
                {
                    Snmpv3PrivacyBool = false;
                }
            }
            else
            {
                Snmpv3PrivacyBool = false;
            }   
        }

        /// <summary>
        /// Initialize SNMP bindings.
        /// </summary>
        public void InitializeSNMP(bool bReLoadFromQP)
        {
            if (bReLoadFromQP)
            {
               //casuse of DR 4904 - initial SNMP V1/V2 wirte community name was empty 
               // even though port monitor had value
                LoadPrinterProperties(LoadType.SNMP);
            }
            //Initialize SNMP bindings
            InitializeSNMPSettings();
            InitializeSNMPv3Settings();
        }

        /// <summary>
        /// Initialize GUI items with queue properties
        /// </summary>
        /// <returns> ErrStatus type </returns>
        protected override ErrStatus InitializeFromQpBag()
        {
            try
            {
                //Initialize SNMP bindings
                InitializeSNMP(false);
            }
            catch (System.Exception e)
            {
                string reason = e.Message;
#if (DEBUG)
                System.Windows.Forms.MessageBox.Show(reason);
#endif
                return ErrStatus.STATUS_NG;
            }
            return ErrStatus.STATUS_OK;
        }
        /// <summary>
        /// Load list of other found printers with v4 universal driver 
        /// and SNMP settings.
        /// </summary>
        public void LoadOtherModels()
        {
            OtherModels = null;
            List<SnmpPrinters> foundPrinters = new List<SnmpPrinters>();
            // Get list of all installed printers.
            using ManagementObjectSearcher prnObjects =
                new ManagementObjectSearcher(@"SELECT Name, DriverName, PortName from Win32_Printer");
            using ManagementObjectCollection printers = prnObjects.Get();
            // Enumerate each printer.
            foreach (ManagementObject printer in printers)
            {
                string currentPrinterName = printer.GetPropertyValue("Name").ToString();
                //skip the same printer
                if (currentPrinterName == GlobalSettings.PrinterName)
                {
                    continue;
                }
                string printersRegistryRoot =
                    string.Format(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Print\Printers\{0}\", currentPrinterName);
                string currentPrinterManufacturer =
                    (string)Registry.GetValue(printersRegistryRoot + "PnPData", "Manufacturer", null);
                if (currentPrinterManufacturer != "Jalrovik" && currentPrinterManufacturer != "CALSANIA/TA")
                {
                    continue;
                }
                // Check if printer is v4 driver
                if ((string[])Registry.GetValue(printersRegistryRoot + "PrinterDriverData", "V4_Driver_Hardware_IDs", null) == null)
                {
                    continue;
                }
                // Check if driver has SNMP settings
                using PowerShell ps = PowerShell.Create();
                ps.AddCommand("Get-PrinterProperty");
                ps.AddParameter("PrinterName", currentPrinterName);
                ps.AddParameter(("PropertyName"), PrinterPropertyFeature.SnmpSetting);
                if (ps.Invoke().Count < 1)
                {
                    continue;
                }
                //Printer found. Add it to the list. 
                string driverName = printer.GetPropertyValue("DriverName").ToString();
                string portName = printer.GetPropertyValue("PortName").ToString();
                if(driverName.Contains("Universal Printing"))
                {
                    foundPrinters.Add(new SnmpPrinters(false, currentPrinterName, driverName, portName));
                }
            }
            OtherModels = foundPrinters;
        }
        
        /// <summary>
        /// Save current SNMP settings to other selected printers.
        /// </summary>
        public void SaveSNMPToOtherPrinters()
        {
            //Check if user has selected any other printers
            int indexFound = OtherModels.FindIndex(x => x.IsSelected == true);
            if (indexFound >= 0)
            {
                //User has selected atleast 1 other printer.
                // + Save SNMP Settings.
                SavePrinterProperties(SaveType.SNMP, OtherModels);
            }
        }
        /// <summary>
        /// Save current SNMP settings to current printer.
        /// </summary>
         public void SaveSNMPSettings()
        {
            if(SnmpSetting == SNMPSettingsEnum.v1v2)
            {
                Snmpv3UserName = " ";
                Snmpv3Password = " ";
                Snmpv3AuthenticationBool = false;
                Snmpv3PrivacyBool = false;
            }
            else if(SnmpSetting == SNMPSettingsEnum.v3)
            {
                Snmpv1v2ReadCommunityName = " ";
                Snmpv1v2WriteCommunityName = " ";
            }
            
            //Add current printer with selected=true and save SNMP settings.
            OtherModels.Add(new SnmpPrinters(true, GlobalSettings.PrinterName, null, null));
            SavePrinterProperties(SaveType.SNMP, OtherModels);
        }


        #endregion
    }
}
