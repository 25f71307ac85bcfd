/*
 * Backs the quick print options, reading four flags from the queue property bag and writing each
 * change back through SetPropertyValue. ShowQuickPrint gates the rest: the getters for
 * HideOtherTabs, QuickPrintDefault and HideEditQuickPrint return false while it is off. Their raw
 * fields are kept, so showing quick print again restores earlier choices.
 * QuickPrintDefaultIsEnabled is screen-only state recomputed from ShowQuickPrint and
 * HideOtherTabs.
 */
using System;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.GeneralTab
{
    public class QuickPrintViewModel : PrinterPropertiesViewModel
    {
        #region Member Declerations

        private bool _showQuickPrint = false;
        protected const string ShowQuickPrintProperty = "ShowQuickPrint";

        private bool _hideOtherTabs = false;
        protected const string HideOtherTabsProperty = "HideOtherTabs";

        private bool _quickPrintDefault = false;
        protected const string QuickPrintDefaultProperty = "QuickPrintDefault";

        private bool _hideEditQuickPrint = false;
        protected const string HideEditQuickPrintProperty = "HideEditQuickPrint";

        private bool _quickPrintDefaultIsEnabled = false;
        protected const string QuickPrintDefaultIsEnabledProperty = "QuickPrintDefaultIsEnabled";

        #endregion

        #region Member Variables

        public bool ShowQuickPrint
        {
            get { return _showQuickPrint; }
            set
            {
                if (_showQuickPrint == value)
                    return;

                _showQuickPrint = value;
                // The raw value is written before dependents are updated.
                SetPropertyValue(ShowQuickPrintProperty, value);   //Update the queue's print ticket dictionary

                // only enable default quick print if hide other tabs is disabled
                if (value == true)
                    QuickPrintDefaultIsEnabled = !(HideOtherTabs);
                else
                    QuickPrintDefaultIsEnabled = false;

                // The three dependent properties are announced too, because their getters read
                // _showQuickPrint.
                RaisePropertyChanged(QuickPrintViewModel.ShowQuickPrintProperty);
                RaisePropertyChanged(QuickPrintViewModel.HideOtherTabsProperty);
                RaisePropertyChanged(QuickPrintViewModel.QuickPrintDefaultProperty);
                RaisePropertyChanged(QuickPrintViewModel.HideEditQuickPrintProperty);
            }
        }

        public bool HideOtherTabs
        {
            // Example: with _hideOtherTabs true and _showQuickPrint false this reads false, but
            // the setter compares against the raw field.
            get { return _hideOtherTabs && _showQuickPrint; }
            set
            {
                if (_hideOtherTabs == value)
                    return;

                _hideOtherTabs = value;

                // Enabled only while quick print is shown, as the ShowQuickPrint setter does.
                QuickPrintDefaultIsEnabled = _showQuickPrint && !(value); // only enable unless hide other tabs is checked


                SetPropertyValue(HideOtherTabsProperty, value);
                RaisePropertyChanged(HideOtherTabsProperty);
                // QuickPrintDefault is announced because its getter includes _hideOtherTabs.
                RaisePropertyChanged(QuickPrintDefaultProperty);
            }
        }

        public bool QuickPrintDefault
        {
            // Hiding other tabs forces the default on. Example: _quickPrintDefault false,
            // _hideOtherTabs true and _showQuickPrint true read as true.
            get { return (( _quickPrintDefault || _hideOtherTabs) && _showQuickPrint); }
            set
            {
                if (_quickPrintDefault == value)
                    return;

                _quickPrintDefault = value;
                SetPropertyValue(QuickPrintDefaultProperty, value);   //Update the queue's print ticket dictionary
                RaisePropertyChanged(QuickPrintDefaultProperty);
            }
        }

        public bool HideEditQuickPrint
        {
            get { return _hideEditQuickPrint && _showQuickPrint; }
            set
            {
                if (_hideEditQuickPrint == value)
                    return;

                _hideEditQuickPrint = value;
                // The setter ignores _showQuickPrint, so the raw choice can change while quick
                // print is hidden.
                SetPropertyValue(HideEditQuickPrintProperty, value);   //Update the queue's QP edit permission
                RaisePropertyChanged(HideEditQuickPrintProperty);
            }
        }

        /// <summary>
        /// Never passed to SetPropertyValue; it only drives whether the default option can be
        /// edited.
        /// </summary>
        public bool QuickPrintDefaultIsEnabled
        {
            get { return _quickPrintDefaultIsEnabled; }
            set
            {
                if (_quickPrintDefaultIsEnabled == value)
                    return;

                _quickPrintDefaultIsEnabled = value;

                RaisePropertyChanged(QuickPrintViewModel.QuickPrintDefaultIsEnabledProperty);
            }
        }

        #endregion

        public QuickPrintViewModel()
        {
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
                // Loaded first, so the recomputation in later setters sees the loaded value. When
                // it turns true, _hideOtherTabs is still false, so QuickPrintDefaultIsEnabled is
                // true until the next line recomputes it.
                ShowQuickPrint = (bool)GetPropertyValue(QuickPrintViewModel.ShowQuickPrintProperty);
                HideOtherTabs = (bool)GetPropertyValue(QuickPrintViewModel.HideOtherTabsProperty);
                QuickPrintDefault = (bool)GetPropertyValue(QuickPrintViewModel.QuickPrintDefaultProperty);
                HideEditQuickPrint = (bool)GetPropertyValue(QuickPrintViewModel.HideEditQuickPrintProperty);
            }
            catch (Exception exc)
            {
                // A failed cast leaves earlier properties set and later ones at false; the
                // constructor ignores the returned status.
                System.Diagnostics.Debug.WriteLine(exc.Message);
                return ErrStatus.STATUS_NG;
            }

            return ErrStatus.STATUS_OK;
        }
    }
}
