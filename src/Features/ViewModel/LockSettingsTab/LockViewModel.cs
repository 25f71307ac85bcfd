using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using Jalrovik.Driver.DeviceSettingsApp.Features.View.LockSettingsTab;
using System.ComponentModel;
using System.Windows;
using Jalrovik.Driver.DeviceSettingsApp.Properties;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.LockSettingsTab
{
    /// <summary>
    /// View-model for Lock tab
    /// </summary>
    public class LockViewModel : PrinterPropertiesViewModel
    {
        private bool _taskDone;

        #region "Lock UI Properties"

        private bool _lockBwMode;
        /// <summary>
        /// The <see cref="LockBWMode" /> property's name.
        /// </summary>
        protected const string LockBwModeProperty = "LockBWMode";
        /// <summary>
        /// Sets and gets the LockBWMode property.
        /// </summary>
        public bool LockBWMode
        {
            get { return _lockBwMode; }
            set
            {
                if (_lockBwMode == value)
                {
                    return;
                }

                _lockBwMode = value;
                //Show password dialog after user input change. Do not update the
                //variable before password dialog result
                _lockBwMode = SetLockPassword(value, LockBwModeProperty);

                SetPropertyValue(LockBwModeProperty, _lockBwMode);
                RaisePropertyChanged(LockBwModeProperty);
            }
        }

        private bool _lockEcoPrint;
        /// <summary>
        /// The <see cref="LockEcoPrint" /> property's name.
        /// </summary>
        protected const string LockEcoPrintProperty = "LockEcoPrint";
        /// <summary>
        /// Sets and gets the LockEcoPrint property.
        /// </summary>
        public bool LockEcoPrint
        {
            get { return _lockEcoPrint; }
            set
            {
                if (_lockEcoPrint == value)
                {
                    return;
                }

                _lockEcoPrint = value;
                //show password dialog after user input change
                _lockEcoPrint = SetLockPassword(value, LockEcoPrintProperty);

                SetPropertyValue(LockEcoPrintProperty, _lockEcoPrint);
                RaisePropertyChanged(LockEcoPrintProperty);
            }
        }

        private bool _lockDuplex;
        /// <summary>
        /// The <see cref="LockDuplex" /> property's name.
        /// </summary>
        protected const string LockDuplexProperty = "LockDuplex";
        /// <summary>
        /// Sets and gets the LockDuplex property.
        /// </summary>
        public bool LockDuplex
        {
            get { return _lockDuplex; }
            set
            {
                if (_lockDuplex == value)
                {
                    return;
                }

                _lockDuplex = value;
                //show password dialog after user input change
                _lockDuplex = SetLockPassword(value, LockDuplexProperty);

                SetPropertyValue(LockDuplexProperty, _lockDuplex);
                RaisePropertyChanged(LockDuplexProperty);
            }
        }

        private bool _lockMultiplePagesPerSheet;
        /// <summary>
        /// The <see cref="LockMultiplePagesPerSheet" /> property's name.
        /// </summary>
        protected const string LockMultiplePagesPerSheetProperty = "LockMultiplePagesPerSheet";
        /// <summary>
        /// Sets and gets the LockMultiplePagesPerSheet property.
        /// </summary>
        public bool LockMultiplePagesPerSheet
        {
            get { return _lockMultiplePagesPerSheet; }
            set
            {
                if (_lockMultiplePagesPerSheet == value)
                {
                    return;
                }

                _lockMultiplePagesPerSheet = value;
                //show password dialog after user input change
                _lockMultiplePagesPerSheet = SetLockPassword(value, LockMultiplePagesPerSheetProperty);

                SetPropertyValue(LockMultiplePagesPerSheetProperty,
                    _lockMultiplePagesPerSheet);
                RaisePropertyChanged(LockMultiplePagesPerSheetProperty);
            }
        }

        private bool _lockJobTab;
        /// <summary>
        /// The <see cref="LockJobTab" /> property's name.
        /// </summary>
        protected const string LockJobTabProperty = "LockJobTab";
        /// <summary>
        /// Sets and gets the LockJobTab property.
        /// </summary>
        public bool LockJobTab
        {
            get { return _lockJobTab; }
            set
            {
                if (_lockJobTab == value)
                {
                    return;
                }

                _lockJobTab = value;
                //show password dialog after user input change
                _lockJobTab = SetLockPassword(value, LockJobTabProperty);

                SetPropertyValue(LockJobTabProperty, _lockJobTab);
                RaisePropertyChanged(LockJobTabProperty);
            }
        }

        private bool _lockWatermark;
        /// <summary>
        /// The <see cref="LockWatermark" /> property's name.
        /// </summary>
        protected const string LockWatermarkProperty = "LockWatermark";
        /// <summary>
        /// Sets and gets the LockWatermark property.
        /// </summary>
        public bool LockWatermark
        {
            get { return _lockWatermark; }
            set
            {
                if (_lockWatermark == value)
                {
                    return;
                }

                _lockWatermark = value;
                //show password dialog after user input change
                _lockWatermark = SetLockPassword(value, LockWatermarkProperty);

                SetPropertyValue(LockWatermarkProperty, _lockWatermark);
                RaisePropertyChanged(LockWatermarkProperty);
            }
        }
        #endregion
        #region "lock password ui properties"
        private bool _lockPassword;
        /// <summary>
        /// The <see cref="LockPassword" /> property's name.
        /// </summary>
        protected const string LockPasswordProperty = "LockPassword";

        /// <summary>
        /// Sets and gets the LockPassword property.
        /// </summary>
        public bool LockPassword
        {
            get
            {
                return _lockPassword;
            }
            set
            {
                if (_lockPassword == value)
                {
                    return;
                }
                _lockPassword = value;
                SetPropertyValue(LockPasswordProperty, value);
                RaisePropertyChanged(LockPasswordProperty);
            }
        }

        private bool _lockPasswordIsEnabled;
        /// <summary>
        /// The <see cref="LockPasswordIsEnabled" /> property's name.
        /// </summary>
        protected const string LockPasswordIsEnabledProperty = "LockPasswordIsEnabled";
        /// <summary>
        /// Sets and gets the LockPasswordIsEnabled property.
        /// </summary>
        public bool LockPasswordIsEnabled
        {
            get
            {
                return _lockPasswordIsEnabled;
            }
            set
            {
                if (_lockPasswordIsEnabled == value)
                {
                    return;
                }
                _lockPasswordIsEnabled = value;
                RaisePropertyChanged(LockPasswordIsEnabledProperty);
            }
        }

        private string _lockPasswordString;
        /// <summary>
        /// The <see cref="LockPasswordString" /> property's name.
        /// </summary>
        protected const string LockPasswordStringProperty = "LockPasswordString";
        /// <summary>
        /// Sets and gets the LockPasswordString property.
        /// </summary>
        public string LockPasswordString
        {
            get { return _lockPasswordString; }
            set
            {
                if (_lockPasswordString == value)
                {
                    return;
                }

                _lockPasswordString = value;
                SetPropertyValue(LockPasswordStringProperty, value);
                RaisePropertyChanged(LockPasswordStringProperty);
            }
        }
        #endregion
        /// <summary>
        /// Lock ViewModel constructor for net new properties
        /// </summary>
        public LockViewModel()
        {
            if (GlobalSettings.IsUPD && !GlobalSettings.IsUPDConfigured)
                return;
            InitializeFromQpBag();
        }
        /// <summary>
        /// Initialize GUI items from QP Bag
        /// </summary>
        /// <returns> ErrStatus type </returns>
        protected override ErrStatus InitializeFromQpBag()
        {
            try
            {
                LockBWMode = (GlobalSettings.IsColor && 
                    System.Convert.ToBoolean(GetPropertyValue(LockBwModeProperty)));
                LockEcoPrint = 
                    System.Convert.ToBoolean(GetPropertyValue(LockEcoPrintProperty));
                LockDuplex = 
                    System.Convert.ToBoolean(GetPropertyValue(LockDuplexProperty));
                LockMultiplePagesPerSheet = 
                    System.Convert.ToBoolean(
                        GetPropertyValue(LockMultiplePagesPerSheetProperty));
                LockWatermark = 
                    System.Convert.ToBoolean(GetPropertyValue(LockWatermarkProperty));
                LockPasswordString = 
                    System.Convert.ToString(GetPropertyValue(LockPasswordStringProperty));
                LockPassword = 
                    System.Convert.ToBoolean(GetPropertyValue(LockPasswordProperty));
                bool joblock = 
                    System.Convert.ToBoolean(GetPropertyValue(LockJobTabProperty));
                if (string.IsNullOrWhiteSpace(LockPasswordString))
                {
                    LockPassword = false;
                    SaveLockPassword();
                }
                if (joblock && !LockPassword)
                {
                    LockJobTab = false;
                }
                else
                    LockJobTab = joblock;

                if (!LockBWMode && !LockEcoPrint && !LockDuplex &&
                    !LockMultiplePagesPerSheet && !LockJobTab && !LockWatermark)
                {
                    LockPassword = false;
                    LockPasswordString = " ";
                    SaveLockPassword();
                }
            }
            catch (System.Exception e)
            {
                string reason = e.Message;
#if (DEBUG)
                System.Windows.Forms.MessageBox.Show(reason);
#endif
            }
            return ErrStatus.STATUS_OK;
        }

        /// <summary>
        /// Small helper method. On set checkbox value handling.
        /// For specific lock type property, show Password dialog and set the value.
        /// Open Password dialog only if lock password is not already set.
        /// This means that the user already passed the dialog and 
        /// is given the permission to substanitially change
        /// password-protected print settings
        /// </summary>
        /// <param name="bValue">CheckBox value</param>
        /// <param name="lockType"></param>
        /// <returns> true - no other actions required</returns>
        private bool SetLockPassword(bool bValue, string lockType)
        {
            if (bValue) //user pressed on CheckBox
            {
                LockPasswordIsEnabled = true;
                if (lockType == LockJobTabProperty)
                {
                    if (LockPassword == false)
                    {
                        LockPasswordIsEnabled = true;
                        ShowLockPasswordDialog();
                        if (LockPassword == false)
                        //user pressed Cancel - there is no any lock password set - so set false
                        {
                            bValue = false;
                            if (!LockBWMode && !LockEcoPrint && !LockDuplex &&
                                !LockMultiplePagesPerSheet && !LockWatermark )
                            {
                                LockPasswordIsEnabled = false;
                            }
                        }
                    }
                }
            }
            else //user unchecked checkbox
            {
                //Remove password
                if (LockPassword && !LockBWMode && !LockEcoPrint &&
                    !LockDuplex && !LockMultiplePagesPerSheet && !LockJobTab && !LockWatermark)
                {
                    bValue = ShowUnlockPasswordDialog(lockType);
                }
                //lock password is not set
                else if (!LockBWMode && !LockEcoPrint && !LockDuplex &&
                    !LockMultiplePagesPerSheet && !LockJobTab && !LockWatermark)
                {
                    LockPasswordIsEnabled = false;
                }
            }
            return bValue;
        }
        /// <summary>
        /// Unlock password dialog and handling
        /// </summary>
        /// <param name="lockType"></param>
        /// <returns>result of password dialog</returns>
        public bool ShowUnlockPasswordDialog(string lockType)
        {
            UnlockPasswordWindow unlockPassword = new UnlockPasswordWindow();
            bool bValue = false;
            var result = unlockPassword.ShowDialog();
            if (result == true)
            {
                //unlock password dialog
                if (LockPasswordString.Equals(unlockPassword.UnlockPasswordString))
                {
                    LockPasswordString = " ";
                    LockPassword = false;
                    if (LockJobTab) //this was needed for UPD
                    {
                        LockJobTab = false;
                    }
                    if (!LockBWMode && !LockEcoPrint && !LockDuplex &&
                        !LockMultiplePagesPerSheet && !LockJobTab && !LockWatermark)
                    {
                        LockPasswordIsEnabled = false;
                    }
                    BackgroundWorker worker = new BackgroundWorker()
                    {
                        WorkerReportsProgress = true
                    };
                    worker.DoWork += ConfigureSave;
                    // Each unlock saves anew.
                    _taskDone = false;
                    worker.RunWorkerAsync();
                }
                else
                {
                    //DR 3786 - wrong password
                    System.Windows.MessageBox.Show(Resources.PasswordIncorrectMsg,
                        Resources.UnlockPassword);
                    LockPassword = true;
                    bValue = true;
                }
            }
            else
            {
                LockPassword = true;
                bValue = true;
            }
            return bValue;
        }


        private void ConfigureSave(object sender, DoWorkEventArgs e)
        {
            if (_taskDone)
            {
                return;
            }

            _taskDone = (SaveLockPassword () == ErrStatus.STATUS_OK);
        }



        /// <summary>
        /// Reverts value of selected lock checkbox
        /// </summary>
        /// <param name="lockType"></param>
        public void RevertCheckLock(string lockType)
        {
            if (lockType == LockJobTabProperty)
            {
                LockJobTab = true;
            }
            else if (lockType == LockWatermarkProperty)
            {
                LockWatermark = true;
            }
            else if (lockType == LockBwModeProperty)
            {
                LockBWMode = true;
            }
            else if (lockType == LockEcoPrintProperty)
            {
                LockEcoPrint = true;
            }
            else if (lockType == LockDuplexProperty)
            {
                LockDuplex = true;
            }
            else if (lockType == LockMultiplePagesPerSheetProperty)
            {
                LockMultiplePagesPerSheet = true;
            }

        }


        /// <summary>
        /// Open lock password dialog window and wait for result.
        /// </summary>
        public void ShowLockPasswordDialog()
        {
            PasswordSettingsWindow passwordWindow = new PasswordSettingsWindow();
            var result = passwordWindow.ShowDialog();
            if (result == true)
            {
                LockPasswordString = passwordWindow.LockPasswordString;
                LockPassword = true;
                SaveLockPassword();
            }
            else
            {
                LockPasswordString = " ";
                LockPassword = false;
            }
        }
        /// <summary>
        /// save lock password to the QueueProperties
        /// </summary>
        /// <returns>ErrStatus type</returns>
        public ErrStatus SaveLockPassword()
        {
            SavePrinterProperties(SaveType.LockPassword, null);
            return ErrStatus.STATUS_OK;
        }

        /// <summary>
        /// Check if Job control is possible on the printer
        /// </summary>
        public bool IsJobAvailable()
        {
            if (GlobalSettings.HardDiskSupport)
                return true;
            if (GlobalSettings.RamDiskSupport)
            {
                if (GlobalSettings.NewEMPS)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
