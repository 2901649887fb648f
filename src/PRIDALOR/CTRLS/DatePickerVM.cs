/*
 * Backs a date picker with a label, a selected date and three commands that step the date back a
 * day, step it forward a day, or reset it to today. Every command and binding changes the date
 * through the TheDate setter, which raises change notification and recolours DateForeBrush by
 * comparing the calendar day with today. The brush for the today button is updated as a side
 * effect of that command's can-execute check, so its colour follows whenever the command system
 * re-queries it.
 */
using PRIDALOR.LIB;
using System;

namespace PRIDALOR.CTRLS
{
    public class DatePickerVM : ViewModelBase
    {
        // Member variables

        private string d_sLabel = "";
        /// <summary>
        /// Starts with the current time of day included. The foreground stays green until TheDate
        /// is first assigned, because the field initialiser does not run ShowDateRelation.
        /// </summary>
        private DateTime d_date = DateTime.Now;
        private System.Windows.Media.SolidColorBrush d_dateForeBrush =
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);
        /// <summary>
        /// Blue while the today command is available; CanDateSetToday swaps it to gray when the
        /// date already falls on today.
        /// </summary>
        private System.Windows.Media.SolidColorBrush d_dateSetTodayBrush =
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue);

        #region Constructor

        public DatePickerVM() : base()
        {
        }

        /// <summary>
        /// Goes through the SLabel setter, so a change notification is raised for the label.
        /// </summary>
        public DatePickerVM(string sLabel) : base()
        {
            this.SLabel = sLabel;
        }
        #endregion

        #region Commands

        private System.Windows.Input.ICommand d_dateMoveDayBackCmd;
        public System.Windows.Input.ICommand DateMoveDayBackCmd
        {
            get
            {
                if (d_dateMoveDayBackCmd == null)
                {
                    // Created on first read and then cached, so every binding shares the same
                    // command instance.
                    d_dateMoveDayBackCmd = new RelayCommand(
                        param => this.DoDateMoveDayBackCmd(),
                        param => this.CanDateMoveDayBack
                        );
                }
                return d_dateMoveDayBackCmd;
            }
        }

        public bool CanDateMoveDayBack
        {
            get
            {
                // Disables the step back at exactly DateTime.MinValue, where AddDays(-1) would
                // fall outside DateTime's range and throw.
                if (this.TheDate == DateTime.MinValue) return false;
                return true;
            }
        }

        public void DoDateMoveDayBackCmd()
        {
            TheDate = TheDate.AddDays(-1);
        }

        private System.Windows.Input.ICommand d_dateMoveDayFwdCmd;
        public System.Windows.Input.ICommand DateMoveDayFwdCmd
        {
            get
            {
                if (d_dateMoveDayFwdCmd == null)
                {
                    d_dateMoveDayFwdCmd = new RelayCommand(
                        param => this.DoDateMoveDayFwdCmd(),
                        param => this.CanDateMoveDayFwd
                        );
                }
                return d_dateMoveDayFwdCmd;
            }
        }

        public bool CanDateMoveDayFwd
        {
            get
            {
                if (TheDate == DateTime.MinValue) return false;
                return true;
            }
        }

        public void DoDateMoveDayFwdCmd()
        {
            // Assigning through TheDate rather than d_date is what raises notification and runs
            // the recolouring in ShowDateRelation.
            TheDate = TheDate.AddDays(1);
        }

        private System.Windows.Input.ICommand d_dateSetTodayCmd;
        public System.Windows.Input.ICommand DateSetTodayCmd
        {
            get
            {
                if (d_dateSetTodayCmd == null)
                {
                    d_dateSetTodayCmd = new RelayCommand(
                        param => this.DoDateSetTodayCmd(),
                        param => this.CanDateSetToday
                        );
                }
                return d_dateSetTodayCmd;
            }
        }

        public bool CanDateSetToday
        {
            get
            {
                // Compares calendar days only, so 14:00 today counts as today. The brush is
                // replaced on every query, so the button colour tracks the date without separate
                // update code.
                if (TheDate.Date == DateTime.Today)
                {
                    this.DateSetTodayBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray);
                    return false;
                }

                this.DateSetTodayBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue);
                return true;
            }
        }

        public void DoDateSetTodayCmd()
        {
            // Sets midnight of today, dropping any time of day the previous value carried.
            TheDate = DateTime.Today;
        }

        #endregion

        #region Properties

        public string SLabel
        {
            get { return d_sLabel; }
            set { d_sLabel = value; OnPropertyChanged("SLabel");  }
        }

        public DateTime TheDate
        {
            get { return d_date; }
            set { d_date = value; OnPropertyChanged("TheDate"); ShowDateRelation();  }
        }

        public System.Windows.Media.SolidColorBrush DateForeBrush
        {
            get { return d_dateForeBrush; }
            set { d_dateForeBrush = value; OnPropertyChanged("DateForeBrush");  }
        }

        /// <summary>
        /// Evaluated on each read and raises no change notification, so bindings see a new day only
        /// when they read the property again.
        /// </summary>
        public DateTime TheTodayDate
        {
            get { return DateTime.Today; }
        }

        public System.Windows.Media.SolidColorBrush DateSetTodayBrush
        {
            get { return d_dateSetTodayBrush; }
            set { d_dateSetTodayBrush = value; OnPropertyChanged("DateSetTodayBrush"); }
        }

        #endregion

        #region Implementation
        /// <summary>
        /// Exactly one of the three comparisons holds for any date, so each call assigns one new
        /// brush. For example, yesterday at 23:00 has a Date below Today and turns red, while any
        /// time tomorrow turns gray.
        /// </summary>
        void ShowDateRelation()
        {
            if (this.TheDate.Date == DateTime.Today)
            {
                this.DateForeBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue);
            }
            if (this.TheDate.Date < DateTime.Today)
            {
                this.DateForeBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
            }
            if (this.TheDate.Date > DateTime.Today)
            {
                this.DateForeBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray);
            }
        }
        #endregion
    }
}
