// Test-only stand-in for WPF's PresentationFramework: Application.Current, which SnmpManager
// reports through, and the value converter contract of EnumMatchToBooleanConverter, so both run
// in a test on Linux.
using System.Globalization;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// The running application: one for the test host.
    /// </summary>
    public class Application : DispatcherObject
    {
        public static Application Current { get; } = new Application();
    }
}

namespace System.Windows.Data
{
    /// <summary>
    /// Converts a bound value for its target and back.
    /// </summary>
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>
    /// Only the value a converter returns to leave the source as it is.
    /// </summary>
    public class Binding
    {
        public static readonly object DoNothing = new object();
    }
}
