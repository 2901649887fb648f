/*
 * A colour picker control that keeps a full Color dependency property in step with three byte
 * properties for its red, green and blue channels. Changing FullColor pushes its channels into
 * Red, Green and Blue. Changing one channel reads the current FullColor, replaces that channel and
 * writes the colour back. The two callbacks feed each other, but the loop settles because WPF
 * raises no change callback when a set value equals the current one. All four properties start as
 * black. The static accessors expose the registered property identifiers.
 */
namespace PRIDALOR.CTRLS
{
  public partial class ColorPicker : System.Windows.Controls.UserControl 
  {
    private static System.Windows.DependencyProperty ColorProperty;
    private static System.Windows.DependencyProperty RedProperty;
    private static System.Windows.DependencyProperty GreenProperty;
    private static System.Windows.DependencyProperty BlueProperty;

    public static System.Windows.DependencyProperty FullColor
    {
      get { return ColorProperty; }
      set { ColorProperty = value; }
    }

    public static System.Windows.DependencyProperty Red
    {
      get { return RedProperty; }
      set { RedProperty = value; }
    }

    public static System.Windows.DependencyProperty Green
    {
      get { return GreenProperty; }
      set { GreenProperty = value; }
    }

    public static System.Windows.DependencyProperty Blue
    {
      get { return BlueProperty; }
      set { BlueProperty = value; }
    }

    public ColorPicker()
    {
      // This call is required by the designer
      InitializeComponent();
    }

    static ColorPicker()
    {
    
      // The default values are Colors.Black and its own channel bytes, so the four properties
      // start consistent without any callback having run.
      ColorProperty = System.Windows.DependencyProperty.Register("FullColor"
            , typeof(System.Windows.Media.Color)
            , typeof(ColorPicker)
            , new System.Windows.FrameworkPropertyMetadata(System.Windows.Media.Colors.Black
                                      , new System.Windows.PropertyChangedCallback(OnColorChanged)));
            
   
      RedProperty = System.Windows.DependencyProperty.Register("Red"
                , typeof(byte)
                , typeof(ColorPicker)
                , new System.Windows.FrameworkPropertyMetadata(System.Windows.Media.Colors.Black.R
                                            , new System.Windows.PropertyChangedCallback(OnColorRGBValueChanged)));

      GreenProperty = System.Windows.DependencyProperty.Register("Green"
                 , typeof(byte)
                 , typeof(ColorPicker)
                 , new System.Windows.FrameworkPropertyMetadata(System.Windows.Media.Colors.Black.G
                                            , new System.Windows.PropertyChangedCallback(OnColorRGBValueChanged)));

      BlueProperty = System.Windows.DependencyProperty.Register("Blue"
                 , typeof(byte)
                 , typeof(ColorPicker)
                 , new System.Windows.FrameworkPropertyMetadata(System.Windows.Media.Colors.Black.B
                                            , new System.Windows.PropertyChangedCallback(OnColorRGBValueChanged)));

    } // statische Konstruktor nötig ? ja weil register auch partout kein fucking Instanz. zu haben ist.

    /// <summary>
    /// Example: setting FullColor to R=10, G=20, B=30 sets Red to 10. That fires
    /// OnColorRGBValueChanged, which writes back the identical colour, so no further change
    /// follows. Alpha is not copied into any channel property.
    /// </summary>
    private static void OnColorChanged(System.Windows.DependencyObject sender, System.Windows.DependencyPropertyChangedEventArgs e)
    {
      ColorPicker sourceControl = (ColorPicker)sender;
      System.Windows.Media.Color newColor = (System.Windows.Media.Color)e.NewValue;

      sourceControl.SetValue(ColorPicker.RedProperty, newColor.R);

      sourceControl.SetValue(ColorPicker.GreenProperty, newColor.G);

      sourceControl.SetValue(ColorPicker.BlueProperty, newColor.B);
    } // Geänderte Controlporperie wirkt auf anerer Proterty-Werte des Controls.

    /// <summary>
    /// Color is a struct, so oldColor is a local copy. Only the channel named by e.Property is
    /// replaced, alpha stays as in the current FullColor, and the SetValue at the end is what
    /// stores the result.
    /// </summary>
    private static void OnColorRGBValueChanged(System.Windows.DependencyObject sender, System.Windows.DependencyPropertyChangedEventArgs e )
    {
      ColorPicker sourceControl = (ColorPicker)sender;
      System.Windows.Media.Color oldColor = (System.Windows.Media.Color)sourceControl.GetValue(ColorPicker.FullColor);

      if (e.Property == ColorPicker.RedProperty)
        oldColor.R = (byte)e.NewValue;

      if (e.Property == ColorPicker.GreenProperty)
        oldColor.G = (byte)e.NewValue;

      if (e.Property == ColorPicker.BlueProperty)
        oldColor.B = (byte)e.NewValue;

      sourceControl.SetValue(ColorPicker.FullColor, oldColor);
    }// Geänderte Controlporperie wirkt auf anerer Proterty-Werte des Controls.
  }
}
