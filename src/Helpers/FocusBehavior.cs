/*
 * Adds two attached bool properties for StackPanels that hold option buttons. With
 * AssignLogicalFocus true, tabbing into the panel makes its checked ToggleButton child the focused
 * element of its focus scope. With SelectOptionOnKeyboardFocus true, releasing an arrow key checks
 * whichever RadioButton child has keyboard focus. Each change callback removes its handler before
 * adding it, so repeated true values attach one handler and false detaches it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
    public static class FocusBehavior
    {
        public static readonly DependencyProperty AssignLogicalFocusProperty =
            DependencyProperty.RegisterAttached("AssignLogicalFocus", typeof(bool),
            typeof(FocusBehavior),
            new PropertyMetadata(false, OnAssignLogicalFocus));

        /// <summary>
        /// The accessors take a StackPanel, so XAML can attach these properties only to
        /// StackPanels; a null panel throws.
        /// </summary>
        public static bool GetAssignLogicalFocus(StackPanel obj)
        {
            if (obj == null)
                throw new ArgumentNullException("stackpanel");

            return (bool)obj.GetValue(AssignLogicalFocusProperty);
        }

        public static void SetAssignLogicalFocus(StackPanel obj, bool value)
        {
            if (obj == null)
                throw new ArgumentNullException("stackpanel");

            obj.SetValue(AssignLogicalFocusProperty, value);
        }

        private static void OnAssignLogicalFocus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A property set on any other DependencyObject is ignored.
            var stackpanel = d as StackPanel;
            
            if (stackpanel != null)
            {
                // remove handler just in case user sets property twice
                stackpanel.GotKeyboardFocus -= sp_GotKeyboardFocus;

                if ((bool)e.NewValue == true)
                {
                    stackpanel.GotKeyboardFocus += sp_GotKeyboardFocus;
                }
            }
        }

        /// <summary>
        /// GotKeyboardFocus bubbles, so this runs when the panel or any descendant gains focus; the
        /// Tab check limits it to focus arriving by keyboard.
        /// </summary>
        private static void sp_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var hostingSp = sender as StackPanel;
            if (hostingSp == null)
                return;

            // From keyboarding
            if (e.KeyboardDevice.IsKeyDown(Key.Tab))
            {
                // Only direct Children are searched, so buttons nested inside another panel are
                // not found; RadioButton derives from ToggleButton, so checked radio buttons
                // match.
                foreach (var child in hostingSp.Children)
                {
                    var rb = child as ToggleButton;
                    if (rb != null && rb.IsChecked == true)
                    {
                        FocusManager.SetFocusedElement(
                                FocusManager.GetFocusScope(rb), rb);
                        break;
                    }
                }
            }
        }


        public static readonly DependencyProperty SelectOptionOnKeyboardFocusProperty =
           DependencyProperty.RegisterAttached("SelectOptionOnKeyboardFocus", typeof(bool),
           typeof(FocusBehavior),
           new PropertyMetadata(false, OnSelectOptionOnKeyboardFocus));

        public static bool GetSelectOptionOnKeyboardFocus(StackPanel obj)
        {
            if (obj == null)
                throw new ArgumentNullException("stackpanel");

            return (bool)obj.GetValue(SelectOptionOnKeyboardFocusProperty);
        }

        public static void SetSelectOptionOnKeyboardFocus(StackPanel obj, bool value)
        {
            if (obj == null)
                throw new ArgumentNullException("stackpanel");

            obj.SetValue(SelectOptionOnKeyboardFocusProperty, value);
        }

        private static void OnSelectOptionOnKeyboardFocus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var stackpanel = d as StackPanel;
            if (stackpanel == null)
                return;

            // remove handler just in case user sets property twice
            stackpanel.KeyUp -= sp_KeyUp;

            if ((bool)e.NewValue == true)
            {
                stackpanel.KeyUp += sp_KeyUp;
            }
        }

        private static void sp_KeyUp(object sender, KeyEventArgs e)
        {
            // only proceed for arrow keys
            if (e.Key != Key.Left && e.Key != Key.Right 
                && e.Key != Key.Up && e.Key != Key.Down)
            {
                return;
            }

            var hostingSp = sender as StackPanel;
            if (hostingSp == null)
                return;

            // iterate through radio buttons in the stackpanel
            // use IsKeyboardFocused as a way to determine if the
            // radio button has keyboard focus (not logical focus)
            foreach (var child in hostingSp.Children)
            {
                // IsKeyboardFocused is true only for the element that holds keyboard focus itself,
                // so at most one direct child gets checked; the key event is left unhandled.
                var rb = child as RadioButton;
                if (rb != null && rb.IsKeyboardFocused)
                {
                    rb.IsChecked = true;
                    break;
                }
            }
        }
    }
}
