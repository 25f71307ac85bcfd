/*
 * Keeps non-digits out of an integer spin box. Typed text is checked before the base control
 * handles it, a paste is cancelled unless it is all digits, and Space is swallowed at key-down.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
    /// <summary>
    /// An IntegerUpDown that takes digits only, typed or pasted.
    /// </summary>
    public class RestrictedIntegerUpDown : IntegerUpDown
    {
        public RestrictedIntegerUpDown()
        {
            DataObject.AddPastingHandler(this, (s, e) =>
            {
                // A paste with no string form is cancelled too, while an empty string passes,
                // since All is true when there are no characters.
                if (!(e.DataObject.GetData(typeof(string)) is string text) || !text.All(char.IsDigit))
                {
                    e.CancelCommand();
                }
            });
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !e.Text.All(char.IsDigit);
            base.OnPreviewTextInput(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Space does not come as text input.
            e.Handled = e.Key == Key.Space;
            base.OnPreviewKeyDown(e);
        }
    }
}
