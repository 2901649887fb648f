/*
 * Validates the first page number the same way: non-empty text that parses to an int of at least
 * 1, with German messages for empty, unparsable or too-small input.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace PRIDALOR.LIB7CTRLS
{
    public class DocStartPageNumberValidationRule : ValidationRule
    {
        private const int d_min = 1;
        /// <summary>
        /// Used only in the message text; any parsable int of 1 or more passes.
        /// </summary>
        private const int d_max = (int.MaxValue-1);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                if (value != null && ((string)value).Length > 0)
                {
                    int number = int.Parse((string)value);
                    // For example "0" or "-3" fails with the range message 1 to 2147483646.
                    if (number < d_min)
                    {
                        string message = string.Format("Erste Seitennummer muss im Bereich von {0} bis {1} liegen!", d_min, d_max);
                        return new ValidationResult(false, message);
                    }
                }
                else
                {
                    // Null and "" both land here.
                    string message = string.Format("Erste Seitennummer erfordert eine Eingabe!");
                    return new ValidationResult(false, message);
                }
            }
            catch (Exception)
            {
                return new ValidationResult(false, "Eingabe kann nicht in Zahl (Integer) umgewandelt werden (illegale Zeichen)");
            }

            return new ValidationResult(true, null);
        }

    }
}
