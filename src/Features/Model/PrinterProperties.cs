/*
 * Represents one named printer property whose value may be boolean, string or integer, keeping a
 * current value and an original copy of each. The constructor writes the same arguments into both
 * the current and Orig properties. Right after construction they therefore match, and a caller can
 * later compare them to detect edits or restore the starting value. Every setter follows one
 * pattern: it ignores an assignment equal to the stored value, and otherwise stores the value and
 * raises PropertyChanged with that property's name.
 */
using System;
using System.ComponentModel;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.Model
{
    public class PrinterProperties : INotifyPropertyChanged
    {
        /// <summary>
        /// Each backing field pairs with a constant holding its property's name, which is the text
        /// passed to PropertyChanged. Renaming a property without updating its constant breaks
        /// binding updates.
        /// </summary>
        private string _printerPropertyName;
        protected const string PrinterPropertyNameProperty = "PrinterPropertyName";
        private string _printerPropertyType;
        protected const string PrinterPropertyTypeProperty = "PrinterPropertyType";

        private bool   _printerPropertyBoolValue;
        protected const string PrinterPropertyBoolValueProperty = "PrinterPropertyBoolValue";

        private string _printerPropertyStrValue;
        protected const string PrinterPropertyStrValueProperty = "PrinterPropertyStrValue";

        private int    _printerPropertyIntValue;
        protected const string PrinterPropertyIntValueProperty = "PrinterPropertyIntValue";

        private bool   _printerPropertyBoolValueOrig;
        protected const string PrinterPropertyBoolValueOrigProperty = "PrinterPropertyBoolValueOrig";

        private string _printerPropertyStrValueOrig;
        protected const string PrinterPropertyStrValueOrigProperty = "PrinterPropertyStrValueOrig";

        private int    _PrinterPropertyIntValueOrig;
        protected const string PrinterPropertyIntValueOrigProperty = "PrinterPropertyIntValueOrig";


        public String PrinterPropertyName
        {
            get
            {
                return _printerPropertyName;
            }
            set
            {
                // String == compares contents in C#, so an equal but separate string instance
                // raises no event. For example, a name of "Duplex" set again to "Duplex" does
                // nothing.
                if (_printerPropertyName == value)
                {
                    return;
                }

                _printerPropertyName = value;
                this.RaisePropertyChanged(PrinterPropertyNameProperty);              
            }
        }

        /// <summary>
        /// The type is a free string; nothing here checks it against which of the three value slots
        /// is in use.
        /// </summary>
        public String PrinterPropertyType
        {
            get
            {
                return _printerPropertyType;
            }
            set
            {
                if (_printerPropertyType == value)
                {
                    return;
                }

                _printerPropertyType = value;
                this.RaisePropertyChanged(PrinterPropertyTypeProperty);
            }
        }

        public Boolean PrinterPropertyBoolValue
        {
            get
            {
                return _printerPropertyBoolValue;
            }
            set
            {
                if (_printerPropertyBoolValue == value)
                {
                    return;
                }

                _printerPropertyBoolValue = value;
                this.RaisePropertyChanged(PrinterPropertyBoolValueProperty);
            }
        }

        public String PrinterPropertyStrValue
        {
            get
            {
                return _printerPropertyStrValue;
            }
            set
            {
                if (_printerPropertyStrValue == value)
                {
                    return;
                }

                _printerPropertyStrValue = value;
                this.RaisePropertyChanged(PrinterPropertyStrValueProperty);
            }
        }

        public int PrinterPropertyIntValue
        {
            get
            {
                return _printerPropertyIntValue;
            }
            set
            {
                // For example, with 300 stored, a new value of 300 returns here, while 600 is
                // stored and raises one notification.
                if (_printerPropertyIntValue == value)
                {
                    return;
                }

                _printerPropertyIntValue = value;
                this.RaisePropertyChanged(PrinterPropertyIntValueProperty);
            }
        }

        /// <summary>
        /// The Orig properties are publicly settable and notify like the current ones, so a caller
        /// can move the baseline by copying current values into them.
        /// </summary>
        public Boolean PrinterPropertyBoolValueOrig
        {
            get
            {
                return _printerPropertyBoolValueOrig;
            }
            set
            {
                if (_printerPropertyBoolValueOrig == value)
                {
                    return;
                }

                _printerPropertyBoolValueOrig = value;
                this.RaisePropertyChanged(PrinterPropertyBoolValueOrigProperty);
            }
        }

        public String PrinterPropertyStrValueOrig
        {
            get
            {
                return _printerPropertyStrValueOrig;
            }
            set
            {
                if (_printerPropertyStrValueOrig == value)
                {
                    return;
                }

                _printerPropertyStrValueOrig = value;
                this.RaisePropertyChanged(PrinterPropertyStrValueOrigProperty);
            }
        }

        public int PrinterPropertyIntValueOrig
        {
            get
            {
                return _PrinterPropertyIntValueOrig;
            }
            set
            {
                if (_PrinterPropertyIntValueOrig == value)
                {
                    return;
                }

                _PrinterPropertyIntValueOrig = value;
                this.RaisePropertyChanged(PrinterPropertyIntValueOrigProperty);
            }
        }


        /// <summary>
        /// All arguments go into both the current and Orig properties. Passing null for strValue
        /// leaves both string slots null, since null == null returns early and the fields already
        /// default to null.
        /// </summary>
        public PrinterProperties(string propName, string propType, Boolean bValue, string strValue, int iValue)
        {
            PrinterPropertyName = propName;
            PrinterPropertyType = propType;
            // Passing false or 0 likewise returns early, because the fields already hold those
            // defaults; the outcome is the same either way.
            PrinterPropertyBoolValue = bValue;
            PrinterPropertyStrValue = strValue;
            PrinterPropertyIntValue = iValue;
            PrinterPropertyBoolValueOrig = bValue;
            PrinterPropertyStrValueOrig = strValue;
            PrinterPropertyIntValueOrig = iValue;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(String prop)
        {
            if (PropertyChanged != null)
            {
                // Handlers run synchronously inside the setter, before the assignment returns to
                // its caller.
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
    }
}
