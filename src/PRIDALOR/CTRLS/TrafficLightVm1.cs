/*
 * Holds a traffic light's state and one tooltip text per lamp, each raising PropertyChanged for
 * binding. The state starts as GREEN, the first enum member, and unlike the tip setters it
 * notifies only when the value actually changes.
 */
namespace PRIDALOR.CTRLS
{
  public class TrafficLightVm1 : LIB.ViewModelBase 
  {
    public enum States { GREEN, YELLOW, RED };

    States d_state;
    public States State
    {
      get { return d_state; }
      set
      {
        if (value != d_state)
        {
          d_state = value;
          OnPropertyChanged("State");
        }
      }
    }



    private string d_sGreenTip = "";
    public string GreenTip
    {
      get { return d_sGreenTip; }
      set 
      { 
        d_sGreenTip = value;
        OnPropertyChanged("GreenTip");
      }
    }
    
    private string d_sYellowTip = "";
    public string YellowTip
    {
      get { return d_sYellowTip; }
      set
      {
        d_sYellowTip = value;
        OnPropertyChanged("YellowTip");
      }
    }

    private string d_sRedTip = "";
    public string RedTip
    {
      get { return d_sRedTip; }
      set
      {
        d_sRedTip = value;
        OnPropertyChanged("RedTip");
      }
    }


  }
}
