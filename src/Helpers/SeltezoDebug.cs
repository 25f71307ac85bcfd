using System.Diagnostics;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
    /// <summary>
    /// Audit
    /// </summary>
    public class SeltezoDebug
    {
        /// <summary>
        /// Calls to both methods are left out unless the calling code defines DEBUG, and the bodies
        /// do nothing either way.
        /// </summary>
        [Conditional("DEBUG")]
        public static void WriteLine(string format, params object[] args)
        {
        }

        [Conditional("DEBUG")]
        public static void Fail(string format, params object[] args)
        {
        }
    }
}
