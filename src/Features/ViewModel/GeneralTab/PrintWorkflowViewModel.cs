/*
 * Works out whether the print workflow policy is enabled by combining the queue's WorkflowPolicy
 * value with GetRegistryWorkflowPolicy. That check runs in the constructor and stores the result
 * straight into the field, so loading raises no notification and calls no setter. Later changes go
 * through the IsPrintWorkflowPolicyEnabled setter.
 */
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using System.Printing;
using System.Security.Principal;
using Microsoft.Win32;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.GeneralTab
{
    public class PrintWorkflowViewModel : PrinterPropertiesViewModel
    {
        #region Member Variables

        private bool _isPrintWorkflowPolicyEnabled = false;

#endregion Member Variables

#region Constructor

        public PrintWorkflowViewModel() {
            InitializeFromQpBag();
        }

        protected override ErrStatus InitializeFromQpBag()
        {
            // The policy is enabled when the queue or the registry enables it.
            _isPrintWorkflowPolicyEnabled = GetQueueWorkflowPolicy() || GetRegistryWorkflowPolicy();

            return ErrStatus.STATUS_OK;
        }

#endregion Constructor

#region Properties

        public bool IsPrintWorkflowVisible { get; set; }

        public bool IsPrintWorkflowPolicyEnabled
        {
            get { return _isPrintWorkflowPolicyEnabled; }
            set {
                // Notification is raised before SetPrintWorkflowPolicy is called.
                if (value != _isPrintWorkflowPolicyEnabled) {
                    _isPrintWorkflowPolicyEnabled = value;
                    RaisePropertyChanged("IsPrintWorkflowPolicyEnabled");
                    SetPrintWorkflowPolicy(_isPrintWorkflowPolicyEnabled);
                }
            }
        }

#endregion Properties

        public bool GetQueueWorkflowPolicy()
        {
            object workflowPolicy = GetPropertyValue("WorkflowPolicy");
            // The value 2 counts as enabled and a missing value as disabled; a non-int value makes
            // the cast throw, and nothing here catches it.
            return (workflowPolicy != null && (int)workflowPolicy == 2);
        }

        public bool GetRegistryWorkflowPolicy() { return false; }

        public void SetPrintWorkflowPolicy(bool isEnabled) { }
    }
}
