using Jalrovik.Driver.DeviceSettingsApp.Helpers;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.GeneralTab
{
    /// <summary>
    /// View-model for Misc dialog
    /// </summary>
    public class MiscViewModel : PrinterPropertiesViewModel
    {
        #region "UI Properties"

        private bool _sendCountInfo;
        /// <summary>
        /// The <see cref="SendCountInfo" /> property's name.
        /// </summary>
        protected const string SendCountInfoProperty = "SendCountInfo";

        /// <summary>
        /// Sets and gets the SendCountInfo property.
        /// </summary>
        public bool SendCountInfo
        {
            get { return _sendCountInfo; }
            set
            {
                if (_sendCountInfo == value)
                {
                    return;
                }

                _sendCountInfo = value;
                SetPropertyValue(SendCountInfoProperty, value);
                RaisePropertyChanged(SendCountInfoProperty);
            }
        }

        /// <summary>
        /// Enable/Disable SendCountInfo setting
        /// </summary>
        public bool SendCountInfoEnabled
        {
            get { return !GlobalSettings.IsKNMOn; }
        }
        #endregion

        /// <summary>
        /// Constructor (ViewModel)
        /// </summary>
        public MiscViewModel()
        {
            //if universal driver chose not to be configured
            if (GlobalSettings.IsUPD && !GlobalSettings.IsUPDConfigured)
                return;

            InitializeFromQpBag();
        }
        /// <summary>
        /// Initialize GUI items with queue properties
        /// </summary>
        /// <returns> ErrStatus type </returns>
        protected override ErrStatus InitializeFromQpBag()
        {
            try
            {
                if (GlobalSettings.IsKNMOn)
                {
                    SendCountInfo = true;
                }
                else
                {
                    SendCountInfo = (bool)GetPropertyValue(SendCountInfoProperty);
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




    }
}
