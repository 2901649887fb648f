/*
 * Converts a document and a unit key from a WPF multi-binding into that unit's short form or its
 * name, chosen by the converter parameter; conversion works one way only.
 */
using System;
using System.Windows.Data;

namespace PRIDALOR.LANLAVIK
{
    public class ToStringMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            eToStringFormat parm = eToStringFormat.eNone;
            if (parameter != null)
            {
                // The parameter must be a string naming an eToStringFormat member, otherwise
                // Enum.Parse throws; without a parameter, the unit name is returned.
                parm = (eToStringFormat)Enum.Parse(typeof(eToStringFormat), (string)parameter);
            }

            if (values.Length >= 2)
            {
                if (values[0] is NPKDevis)
                {
                    NPKDevis dev = values[0] as NPKDevis;
                    string me = values[1] as string;

                    if (dev != null)
                    {
                        if (me == null)
                        {
                            return null;
                        }
                        // Keys that sort at or before two spaces, such as an empty string, give
                        // null.
                        if (me.CompareTo("  ") <= 0)
                        {
                            return null;
                        }
					    if (parm == eToStringFormat.eMengeneinheitKuerzel)
					    {
						    return dev.Mengeneinheiten.GetMengeneinheit(me).Kuerzel.ToString();
					    }
                        else
                        {
                            return dev.Mengeneinheiten.GetMengeneinheit(me).Bezeichnung.ToString();
                        }
                    }
                    else
                    {
                        return "??";
                    }
                }
                else if (values[0] != null)
                {
                    // Any other non-null first value shows "##", and a null one shows nothing.
                    return "##";
                }
                else
                {
                    return null;
                }  
            }
            else
            {
                // Fewer than two bound values are treated as a binding error and throw.
                throw new ArgumentException("MultiBinding für Mengeneinheit benötigt IDokument und string");
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
