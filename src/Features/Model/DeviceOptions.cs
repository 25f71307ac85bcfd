/*
 * Models one selectable device option for data binding. IsEnabled, IsSelected and IsConstrained
 * raise PropertyChanged only when their value actually changes. The other properties are plain
 * data set through the constructor. The constructor translates the incoming option key through
 * DeviceOptionsData.DeviceOptionValuesMap, so OptionName holds the mapped text rather than the
 * key.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Jalrovik.Driver.DeviceSettingsApp.Data;
using System.Windows.Media;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.Model
{
    public class DeviceOptions : INotifyPropertyChanged
    {
        protected bool _IsEnabled;
        /// <summary>
        /// Each constant is the name sent with PropertyChanged, so it must match its public
        /// property's name exactly or bound views will not refresh.
        /// </summary>
        protected const string IsEnabledProperty = "IsEnabled";

        protected bool _isSelected;
        protected const string IsSelectedProperty = "IsSelected";

        protected bool _isConstrained;
        protected const string IsConstrainedProperty = "IsConstrained";
       

        public bool IsEnabled { get => _IsEnabled;
            set
            {
                // An equal value returns early, so assigning true to an already enabled option
                // raises no event.
                if (_IsEnabled == value)
                {
                    return;
                }

                _IsEnabled = value;
                this.RaisePropertyChanged(IsEnabledProperty);
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                this.RaisePropertyChanged(IsSelectedProperty);
            }
        }

        public bool IsConstrained
        {
            get { return _isConstrained; }
            set
            {
                if (_isConstrained == value)
                {
                    return;
                }

                _isConstrained = value;
                this.RaisePropertyChanged(IsConstrainedProperty);
            }
        }


        public bool IsOptional { get; set; }
        /// <summary>
        /// The three constraint lists are stored by reference, so later changes the caller makes to
        /// those lists show through this object.
        /// </summary>
        public List<string> ConstraintsTrue { get; set; }
        public List<string> ConstraintsFalse { get; set; }
        public List<string> ConstraintsFalseUpdated { get; set; }

        public string OptionName { get; set; }

        public SolidColorBrush DeviceOptionColor { get; set; }

        public DeviceOptions(bool isEnabled, bool isSelected, bool isOptional, string optionName, List<string> constraintsTrue, List<string> constraintsFalse, List<string> constraintsFalseUpdated, SolidColorBrush color, bool isConstrained)
        {
            // Assigning through the properties here raises no notifications, because no handler
            // can be attached before construction ends.
            IsEnabled = isEnabled;
            IsSelected = isSelected;
            IsOptional = isOptional;
            // Looks the key up in DeviceOptionsData.DeviceOptionValuesMap and keeps the mapped
            // value, not the key that was passed in.
            OptionName = DeviceOptionsData.DeviceOptionValuesMap[optionName];
            ConstraintsTrue = constraintsTrue;
            ConstraintsFalse = constraintsFalse;
            ConstraintsFalseUpdated = constraintsFalseUpdated;
            DeviceOptionColor = color;
            IsConstrained = isConstrained;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string prop)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
    }
}
