/*
 * Checks the custom page height typed into a bound field. Null or empty input, text that cannot be
 * parsed, and values below the A5 height (210 mm) each return an error result with a German
 * message; anything else passes.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using PRIDALOR.ObroniaPrinting.OffertCompare.DocGen;

namespace PRIDALOR.LIB7CTRLS
{
    public class CustomPaperHmmValidationRule : ValidationRule
    {

        public static readonly double d_min = InternalConfig.A5_Hmm;
        public readonly double d_max =  Double.MaxValue;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                // The value is cast to string. A non-string value throws and ends in the catch
                // below, as does text that Double.Parse rejects under the thread's current
                // culture.
                if (value != null && ((string)value).Length > 0)
                {
                    double dTestVal = Double.Parse((string)value);
                    // Only the lower bound is tested: "150" fails and "210" passes.
                    if (dTestVal < d_min)
                    {
                        // "N2" shows the minimum as "210.00", and d_max appears in the message as
                        // "1.798E+308".
                        string msg = string.Format("Seitenhöhe muss im Bereich von {0} bis {1} liegen!", d_min.ToString("N2"), d_max.ToString("0.###E+0"));
                        return new ValidationResult(false, msg);
                    }
                }
                else
                {
                    string msg = string.Format("Seitenhöhe erfordert eine Eingabe!");
                    return new ValidationResult(false, msg);
                }
            }
            catch (System.Exception)
            {
                return new ValidationResult(false, "Eingabe kann nicht in Zahl umgewandelt werden (illegale Zeichen)");
            }

            return new ValidationResult(true, null);
        }

    }
}
