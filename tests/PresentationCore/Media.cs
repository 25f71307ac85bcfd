// Test-only stand-in for WPF's PresentationCore (System.Windows.Media): the colour and brush
// members that DeviceStatusViewModel uses, so the view model runs in a test on Linux.
namespace System.Windows.Media
{
    /// <summary>
    /// An sRGB colour with alpha.
    /// </summary>
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
    }

    /// <summary>
    /// The named colours the code uses.
    /// </summary>
    public sealed class Colors
    {
        public static Color Black
        {
            get { return new Color { A = 0xFF }; }
        }

        public static Color Blue
        {
            get { return new Color { A = 0xFF, B = 0xFF }; }
        }
    }

    /// <summary>
    /// A brush of one colour.
    /// </summary>
    public sealed class SolidColorBrush
    {
        public Color Color { get; set; }
    }
}
