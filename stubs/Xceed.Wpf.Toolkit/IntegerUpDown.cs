// Stand-in for Xceed.Wpf.Toolkit.IntegerUpDown (Extended.Wpf.Toolkit is not served here): a text
// box with up and down buttons whose Value stays within Minimum..Maximum and steps by Increment.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// An integer entry box with up and down buttons.
    /// </summary>
    public class IntegerUpDown : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(int?), typeof(IntegerUpDown),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((IntegerUpDown)d).ShowValue(), (d, v) => ((IntegerUpDown)d).Clamp((int?)v)));
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MinValue));
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MaxValue));
        public static readonly DependencyProperty IncrementProperty =
            DependencyProperty.Register(nameof(Increment), typeof(int), typeof(IntegerUpDown), new PropertyMetadata(1));

        static IntegerUpDown()
        {
            var grid = new FrameworkElementFactory(typeof(DockPanel));
            var buttons = new FrameworkElementFactory(typeof(UniformGrid));
            buttons.SetValue(UniformGrid.ColumnsProperty, 1);
            buttons.SetValue(DockPanel.DockProperty, Dock.Right);
            var up = new FrameworkElementFactory(typeof(RepeatButton), "PART_IncreaseButton");
            up.SetValue(ContentControl.ContentProperty, "\u25B2");
            var down = new FrameworkElementFactory(typeof(RepeatButton), "PART_DecreaseButton");
            down.SetValue(ContentControl.ContentProperty, "\u25BC");
            buttons.AppendChild(up);
            buttons.AppendChild(down);
            grid.AppendChild(buttons);
            grid.AppendChild(new FrameworkElementFactory(typeof(TextBox), "PART_TextBox"));
            TemplateProperty.OverrideMetadata(typeof(IntegerUpDown),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(IntegerUpDown)) { VisualTree = grid }));
        }

        private TextBox _TextBox;

        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public int Increment
        {
            get { return (int)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _TextBox = GetTemplateChild("PART_TextBox") as TextBox;
            if (GetTemplateChild("PART_IncreaseButton") is RepeatButton up)
                up.Click += (s, e) => Value = (Value ?? Minimum) + Increment;
            if (GetTemplateChild("PART_DecreaseButton") is RepeatButton down)
                down.Click += (s, e) => Value = (Value ?? Minimum) - Increment;
            if (_TextBox != null)
            {
                _TextBox.LostFocus += (s, e) => CommitText();
                // Only Enter and losing focus act on the text box in this stub; the toolkit's
                // control also steps Value by Increment on the Up and Down keys, and this stub
                // does not.
                _TextBox.KeyDown += (s, e) => { if (e.Key == Key.Enter) CommitText(); };
            }
            ShowValue();
        }

        private void CommitText()
        {
            if (int.TryParse(_TextBox.Text, out int value))
                Value = value;
            ShowValue();
        }

        private void ShowValue()
        {
            if (_TextBox != null)
                _TextBox.Text = Value?.ToString() ?? "";
        }

        private object Clamp(int? value)
        {
            if (value == null)
                return null;
            return System.Math.Max(Minimum, System.Math.Min(Maximum, value.Value));
        }
    }
}
