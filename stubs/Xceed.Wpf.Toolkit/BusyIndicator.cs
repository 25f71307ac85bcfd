// Stand-in for Xceed.Wpf.Toolkit.BusyIndicator (Extended.Wpf.Toolkit is not served here): shows
// its content, and over it a "Please wait..." overlay that blocks input while IsBusy is true.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A content control that lays a busy overlay over its content while IsBusy is true.
    /// </summary>
    public class BusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(BusyIndicator),
                new FrameworkPropertyMetadata(false));

        static BusyIndicator()
        {
            var grid = new FrameworkElementFactory(typeof(Grid));
            var content = new FrameworkElementFactory(typeof(ContentPresenter), "PART_Content");
            var overlay = new FrameworkElementFactory(typeof(Border), "PART_Overlay");
            overlay.SetValue(Border.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF)));
            overlay.SetValue(VisibilityProperty, Visibility.Collapsed);
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetValue(TextBlock.TextProperty, "Please wait...");
            text.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            text.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            overlay.AppendChild(text);
            grid.AppendChild(content);
            grid.AppendChild(overlay);

            var busy = new Trigger { Property = IsBusyProperty, Value = true };
            busy.Setters.Add(new Setter(VisibilityProperty, Visibility.Visible, "PART_Overlay"));
            busy.Setters.Add(new Setter(IsEnabledProperty, false, "PART_Content"));
            var template = new ControlTemplate(typeof(BusyIndicator)) { VisualTree = grid };
            template.Triggers.Add(busy);
            TemplateProperty.OverrideMetadata(typeof(BusyIndicator), new FrameworkPropertyMetadata(template));
        }

        /// <summary>Whether the overlay is shown and the content blocked.</summary>
        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }
    }
}
