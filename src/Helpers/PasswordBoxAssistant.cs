using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
    /// <summary>
    /// Attached properties that bind PasswordBox.Password, which is not a dependency property, and
    /// limit it to a set of allowed characters.
    /// </summary>
    public static class PasswordBoxAssistant
    {
        public static readonly DependencyProperty BoundPassword =
            DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxAssistant), new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

        public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached("BindPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false, OnBindPasswordChanged));

        /// <summary>
        /// Set while the box itself is pushing its password into BoundPassword, so that the change
        /// callback does not write it back into the box.
        /// </summary>
        private static readonly DependencyProperty UpdatingPassword =
            DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false));

        public static readonly DependencyProperty LastValidValueProperty =
            DependencyProperty.RegisterAttached("LastValidValue", typeof(string), typeof(PasswordBoxAssistant), new PropertyMetadata(null));

        public static readonly DependencyProperty ValidCharactersProperty =
            DependencyProperty.RegisterAttached("ValidCharacters", typeof(string), typeof(PasswordBoxAssistant), new PropertyMetadata(null));

        public static readonly DependencyProperty IsLimitCharacterSetProperty =
            DependencyProperty.RegisterAttached("IsLimitCharacterSet", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false, OnIsLimitCharacterSetChanged));

        private static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only works on PasswordBox elements that also have BindPassword set to true.
            var box = d as PasswordBox;
            if (d == null ||
                !GetBindPassword(d))
            {
                return;
            }
            // Detached during the write so that setting Password does not call
            // HandlePasswordChanged again.
            box.PasswordChanged -= HandlePasswordChanged;
            var newValue = (string)e.NewValue;
            if (GetUpdatingPassword(box) == false)
            {
                // XAML dynamic binding is not able to update the value immediately.
                // This is a bit awkward way to update it after binding becomes synced.
                if (box.Name == "LockPassword" || box.Name == "ConfirmPassword" || newValue == " ")
                {
                    newValue = "";
                }
            }
            if (GetUpdatingPassword(box) == false)
            {
                box.Password = newValue;
            }
            box.PasswordChanged += HandlePasswordChanged;
        }

        private static void OnBindPasswordChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            // when the BindPassword attached property is set on a PasswordBox,
            // start listening to its PasswordChanged event

            if (!(dp is PasswordBox box))
            {
                return;
            }

            var wasBound = (bool)(e.OldValue);
            var needToBind = (bool)(e.NewValue);

            // Unsubscribes before subscribing, so toggling the property never attaches the handler
            // twice.
            if (wasBound)
            {
                box.PasswordChanged -= HandlePasswordChanged;
            }

            if (needToBind)
            {
                box.PasswordChanged += HandlePasswordChanged;
            }
        }

        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = sender as PasswordBox;
            // The flag wraps the update so OnBoundPasswordChanged leaves the box's text untouched.
            SetUpdatingPassword(box, true);
            SetBoundPassword(box, box.Password);
            SetUpdatingPassword(box, false);
        }

        public static void SetBindPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(BindPassword, value);
        }

        public static bool GetBindPassword(DependencyObject dp)
        {
            return (bool)dp.GetValue(BindPassword);
        }

        public static string GetBoundPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(BoundPassword);
        }

        public static void SetBoundPassword(DependencyObject dp, string value)
        {
            dp.SetValue(BoundPassword, value);
        }

        private static bool GetUpdatingPassword(DependencyObject dp)
        {
            return (bool)dp.GetValue(UpdatingPassword);
        }

        private static void SetUpdatingPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(UpdatingPassword, value);
        }

        // Get
        public static string GetLastValidValue(PasswordBox obj)
        {
            return (string)obj.GetValue(LastValidValueProperty);
        }

        // Set
        public static void SetLastValidValue(PasswordBox obj, string value)
        {
            obj.SetValue(LastValidValueProperty, value);
        }

        // Get
        public static string GetValidCharacters(PasswordBox obj)
        {
            return (string)obj.GetValue(ValidCharactersProperty);
        }

        // Set
        public static void SetValidCharacters(PasswordBox obj, string value)
        {
            obj.SetValue(ValidCharactersProperty, value);
        }

        // Get
        public static bool GetIsLimitCharacterSet(PasswordBox obj)
        {
            return (bool)obj.GetValue(IsLimitCharacterSetProperty);
        }

        // Set
        public static void SetIsLimitCharacterSet(PasswordBox obj, bool value)
        {
            obj.SetValue(IsLimitCharacterSetProperty, value);
        }

        // If the specified character is used as the password, it:
        // 1. Invalid password string
        private static void OnIsLimitCharacterSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Reference control type
            var pb = d as PasswordBox;
            // It is judged that the reference type matches
            if (pb == null)
                return;
            // If true, register the events
            if (GetIsLimitCharacterSet(pb))
            {
                // Register the event that occurs when a character input occurs.
                pb.PreviewTextInput += Pb_PreviewTextInput;
                // Register the event that occurs when a key press occurs. (This covers the input of spaces that cannot be decrypted.)
                pb.PreviewKeyDown += Pb_PreviewKeyDown;
                // Register the event that occurs when the password string changes.
                pb.PasswordChanged += Pb_PasswordChanged;
                // Register a common event for paste-related events
                DataObject.AddPastingHandler(pb, Pb_Pasting);
            }
            else
            {
                // Delete the event that occurs when a character input occurs.
                pb.PreviewTextInput -= Pb_PreviewTextInput;
                // Delete the event that occurs when a key is pressed.
                pb.PreviewKeyDown -= Pb_PreviewKeyDown;
                // Delete the event that occurs when the password character string changes.
                pb.PasswordChanged -= Pb_PasswordChanged;
                // Remove the common event of the paste related event
                DataObject.RemovePastingHandler(pb, Pb_Pasting);
            }
        }

        // I will work on keyboard input
        private static void Pb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Control type check
            var pb = sender as PasswordBox;
            // GetProposedText returns only the new text, so just the typed characters are checked,
            // not the whole password.
            if (pb == null)
                return;
            // Obtain the after insertion of the character to the cursor position and temporarily store the character string
            var proposedText = GetProposedText(pb, e.Text);

            // If the string is invalid as the password of the control, set the event handling to false to prevent the actual value from being input to the control.
            if (IsValidCharacterCheck(pb, proposedText) == false)
            {
                // Prevent input by setting constraint values to true
                e.Handled = true;
            }
        }

        private static void Pb_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Control type check
            var pb = sender as PasswordBox;
            // Space is checked here because it may not raise PreviewTextInput.
            if (pb == null)
                return;
            // Behavior check of key input. If it is the space key, proceed with password string validation.
            if (e.Key != Key.Space)
                return;
            // Obtain the character string after inserting the Space character at the cursor position and temporarily storing it
            var proposedText = GetProposedText(pb, " ");
            // If the string is invalid as the password of the control, set the event handling to false to prevent the actual value from being input to the control.
            if (IsValidCharacterCheck(pb, proposedText) == false)
            {
                // Prevent input by setting constraint values to true
                e.Handled = true;
            }
        }

        // When a paste action occurs
        private static void Pb_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Control type check
            var pb = sender as PasswordBox;
            // Non-text pastes are always cancelled, and text pastes are cancelled if any pasted
            // character is not allowed.
            if (pb == null)
                return;
            // If the data to be pasted can be cast to a string
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                // Get the value to be pasted. If the following method is used, the paste value is OK even if the password is alphabetic (if it is a character that can be digital encrypted with the control).
                // Substitution code to replace all paste content (DataObject.SetText ("Clipboard content"); e.DataObject.SetData (e.FormatToApply, paste content);  Store the paste content variable in pasteText variable Just do it.)
                var pasteText = e.DataObject.GetData(e.FormatToApply) as string;
                // Obtain a character string after inserting the paste value variable pasteText into the cursor position and temporarily storing it
                var proposedText = GetProposedText(pb, pasteText);
                // If the string is invalid as the password of the control, cancel the command
                if (IsValidCharacterCheck(pb, proposedText) == false)
                {
                    e.CancelCommand();
                }
            }
            else
            {
// Cancel command if data to be pasted cannot be cast to string
                    e.CancelCommand();
            }
        }

        // 文字列が変更された時の処理
        private static void Pb_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var pb = sender as PasswordBox;
            // Only edits made while the box has focus are recorded as the last valid value.
            if (pb != null && pb.IsFocused)
            {
                // If the password string is valid, save it as the most recent password value
                if (IsValidCharacterCheck(pb, pb.Password))
                {
                    SetLastValidValue(pb, pb.Password);
                }
            }
        }

        // If the password value is valid, true in the case of an empty string is returned
        private static bool IsValidCharacterCheck(PasswordBox passwordBox, string text)
        {
            var validChars = GetValidCharacters(passwordBox);

            // With no allowed set, or with empty text, everything is accepted.
            if ((validChars == null) || (text == null) || (text.Length <= 0))
                return true;

            foreach (var target in text)
            {
                if (validChars.Contains(target) == false)
                    return false;
            }
            return true;
        }

        // Get the character string that is actually displayed
        private static string GetActualDisplayedText(PasswordBox passwordBox)
        {
            return passwordBox.Password;
        }

        /// <summary>
        /// Obtain a character string after inserting the argument newText into the cursor position and temporarily storing it
        /// </summary>
        /// <param name="passwordBox"></param>
        /// <param name="newText"></param>
        /// <returns>The proposed text.</returns>
        private static string GetProposedText(PasswordBox passwordBox, string newText)
        {
            return newText;
        }
    }
}
