/*
 * A WPF value converter for a three-lamp traffic light. Each lamp binds to a
 * TrafficLightVm1.States value and passes its own lamp name as ConverterParameter. A lamp gets its
 * colour only when the state matches that name; otherwise it is light gray. ConvertBack returns
 * null, so the binding serves display only.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Data;


namespace PRIDALOR.CTRLS
{
  [ValueConversion(typeof(TrafficLightVm1.States), typeof(Brush))]
  public class TrafficLightColorConverter : IValueConverter
  {
    public enum Lights { GREEN = 1, YELLOW = 2, RED = 3 };

    public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
    {
      TrafficLightVm1.States state = (TrafficLightVm1.States)value;
      // Enum.Parse is case-sensitive here and throws for a missing or unknown parameter. Only
      // names are matched; the numbers in Lights play no part. Example: state YELLOW with
      // parameter "RED" breaks out of the switch and returns light gray.
      Lights desiredLight = (Lights)Enum.Parse(typeof(Lights), (string)parameter);

      switch (state)
      {
        case TrafficLightVm1.States.GREEN:
          if (desiredLight == Lights.GREEN)
            return new SolidColorBrush(Colors.Green);
          break;

        case TrafficLightVm1.States.YELLOW:
          if (desiredLight == Lights.YELLOW)
            return new SolidColorBrush(Colors.Yellow);
          break;

        case TrafficLightVm1.States.RED:
          if (desiredLight == Lights.RED)
            return new SolidColorBrush(Colors.Red);
          break;
      } // switch

      return new SolidColorBrush(Colors.LightGray);

    }

    public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo
    culture)
    {
      return null;
    }

  } // end of classs TrafficLightColorConverter


}
