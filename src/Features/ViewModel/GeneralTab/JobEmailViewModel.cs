/*
 * Loads the job e-mail notification settings from the queue property bag and writes each change
 * back through SetPropertyValue, raising change notification for bound controls.
 * NotifyPrintCompleted is the master switch: turning it on enables the other options, and turning
 * it off clears NotifyPrintSuspended, EmailAddress and PromptForEmailAddress through their own
 * setters. On load, a blank address forces all three notification flags off.
 */
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using System;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.GeneralTab
{
    public class JobEmailViewModel : PrinterPropertiesViewModel
    {
        #region Member Decleration

        /// <summary>
        /// Queue key for PromptForEmailAddress; it differs from the property name, so that setter
        /// raises notification under "PromptForEmailAddress" instead.
        /// </summary>
        protected const string PromptForEmailAddressQueuePropertyName = "PromptForEmailAd";

        private bool _notifyPrintCompleted = false;
        protected const string NotifyPrintCompletedProperty = "NotifyPrintCompleted";

        private bool _notifyPrintSuspended = false;
        protected const string NotifyPrintSuspendedProperty = "NotifyPrintSuspended";

        /// <summary>
        /// Not passed to SetPropertyValue like the other fields; it is only derived from
        /// NotifyPrintCompleted and announced to bindings.
        /// </summary>
        private bool _EnableOtherOptions = false;
        protected const string EnableOtherOptionsProperty = "EnableOtherOptions";

        /// <summary>
        /// Stays null if the constructor returns before loading.
        /// </summary>
        private string _emailAddress = null;
        protected const string EmailAddressProperty = "EmailAddress";

        private bool _promptForEmailAddress = false;
        #endregion Member Decleration

        #region Member Variables
        public bool NotifyPrintCompleted
        {
            get { return _notifyPrintCompleted; }
            set
            {
                // Because setting the current value returns here, no cascade runs when nothing
                // changes, and InitializeFromQpBag relies on this.
                if (_notifyPrintCompleted == value)
                    return;

                _notifyPrintCompleted = value;

                if(value == true)
                {
                    EnableOtherOptions = true;

                    //This is a workaround for KXUP-30578
                    if (EmailAddress == " ")
                    {
                        // Only an address of exactly one space is replaced here; longer whitespace
                        // is left alone.
                        EmailAddress = "";
                    }
                }
                else
                {
                    // Each dependent is cleared through its own setter, so it is written back and
                    // announced; EmailAddress becomes "" even when it was null.
                    EnableOtherOptions = false;
                    NotifyPrintSuspended = false;
                    EmailAddress = "";
                    PromptForEmailAddress = false;
                }

                // Written and announced only after the dependent options have been updated.
                SetPropertyValue(JobEmailViewModel.NotifyPrintCompletedProperty, value);
                RaisePropertyChanged(JobEmailViewModel.NotifyPrintCompletedProperty);
            }
        }
        public bool NotifyPrintSuspended
        {
            get { return _notifyPrintSuspended; }
            set
            {
                if (_notifyPrintSuspended == value)
                    return;

                _notifyPrintSuspended = value;

                SetPropertyValue(JobEmailViewModel.NotifyPrintSuspendedProperty, value);
                RaisePropertyChanged(JobEmailViewModel.NotifyPrintSuspendedProperty);
            }
        }
        public bool EnableOtherOptions
        {
            get { return _EnableOtherOptions; }
            set
            {
                if (_EnableOtherOptions == value)
                    return;

                _EnableOtherOptions = value;
                RaisePropertyChanged(EnableOtherOptionsProperty);
            }
        }
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                if (_emailAddress == value)
                    return;

                _emailAddress = value;
                SetPropertyValue(JobEmailViewModel.EmailAddressProperty, value);
                RaisePropertyChanged(JobEmailViewModel.EmailAddressProperty);
            }
        }
        public bool PromptForEmailAddress
        {
            get { return _promptForEmailAddress; }
            set
            {
                if(_promptForEmailAddress != value)
                {
                    _promptForEmailAddress = value;
                    SetPropertyValue(PromptForEmailAddressQueuePropertyName, value);
                    RaisePropertyChanged("PromptForEmailAddress");
                }
            }
        }
        #endregion Member Variables

        public JobEmailViewModel()
        {
            // An early return leaves every flag false and EmailAddress null.
            if (!GlobalSettings.IsPrintCompletedEmailSupported) return;

            // if we are configured for UPD (Server/Cloud), but not configured...don't initialize the tab..it'll be greyed out.
            if (GlobalSettings.IsUPD)
            {
                if (!GlobalSettings.IsUPDConfigured) return;
            }

            InitializeFromQpBag();
        }

        protected override ErrStatus InitializeFromQpBag()
        {
            try
            {
                // Loaded first, while EmailAddress is still null, so the one-space check in its
                // setter does not fire during loading.
                NotifyPrintCompleted = (bool)GetPropertyValue(JobEmailViewModel.NotifyPrintCompletedProperty);
                NotifyPrintSuspended = (bool)GetPropertyValue(JobEmailViewModel.NotifyPrintSuspendedProperty);
                EmailAddress = (string)GetPropertyValue(JobEmailViewModel.EmailAddressProperty);
                PromptForEmailAddress = (bool)GetPropertyValue(JobEmailViewModel.PromptForEmailAddressQueuePropertyName);

                // Example: the queue holds NotifyPrintCompleted true and EmailAddress "   ".
                // Setting NotifyPrintCompleted to false runs its else branch, which writes ""
                // back. The next two lines matter when the flag was already false and its setter
                // returned early.
                if (string.IsNullOrWhiteSpace(EmailAddress))
                {
                    NotifyPrintCompleted = false;
                    NotifyPrintSuspended = false;
                    PromptForEmailAddress = false;
                }

            }
            catch (Exception exc)
            {
                // A null or mistyped value fails its cast; properties set before it keep their
                // values.
                System.Diagnostics.Debug.WriteLine(exc.Message);
            }

            // Returned even after an exception, unlike QuickPrintViewModel.
            return ErrStatus.STATUS_OK;
        }
    }
}
