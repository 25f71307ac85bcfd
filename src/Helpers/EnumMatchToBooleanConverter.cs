using System;
using System.Globalization;
using System.Windows.Data;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
    /// <summary>
    /// Binds an enum property to a radio button: the button is checked when the enum's name matches
    /// the ConverterParameter.
    /// </summary>
    public class EnumMatchToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or missing parameter reads as unchecked rather than throwing.
            if (value == null || parameter == null)
            {
                return false;
            }

            string checkValue = value.ToString();

            string targetValue = parameter.ToString();

            // The comparison ignores case, so a parameter of "duplex" matches the value Duplex.
            return checkValue.Equals(targetValue, StringComparison.InvariantCultureIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return null;
            }


            bool useValue = (bool)value;

            string targetValue = parameter.ToString();

            // Only a button becoming checked writes a value; unchecking leaves the binding
            // alone, so the property keeps the other button's choice.
            if (useValue)
            {

                // Unwraps Nullable<T> so the parameter can be parsed into the enum itself, ignoring
                // case as Convert does; a name that isn't in the enum makes Enum.Parse throw.
                Type enumType = Nullable.GetUnderlyingType(targetType);
                if (enumType == null)
                {
                    enumType = targetType;
                }

                return Enum.Parse(enumType, targetValue, true);
            }

            return Binding.DoNothing;
        }
    }
}
