/*
 * Checks WPF binding input as text that must parse to a decimal within MinVal and MaxVal, both
 * inclusive. Empty, unparsable or out-of-range input is reported invalid with a German message.
 */
namespace PRIDALOR.LIB7CTRLS
{
    using System;
    using System.Windows.Controls;
    using System.Globalization;



    public class DecimalValueRangeValidator : ValidationRule
    {
        /// <summary>
        /// die minimale zulässige Decimalzahl
        /// </summary>
        public decimal MinVal { get; set; }

        /// <summary>
        /// die maximale zulässige Decimalzahl
        /// </summary>
        public decimal MaxVal { get; set; }


        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                // A non-string value makes the cast throw, which lands in the catch below; null or
                // empty text gets the missing-input message.
                if (value != null && ((string)value).Length > 0)
                {
                    // Without a format provider, Parse uses the current thread culture, and the
                    // cultureInfo argument is not consulted.
                    decimal decVal = Decimal.Parse((string)value);

                    // Both bounds are allowed: with MinVal 0 and MaxVal 100, "100" passes and
                    // "100.5" fails. Left unset, both are 0, so only zero passes.
                    if ((decVal < MinVal) || (decVal > MaxVal))
                    {
                        string strValidString = string.Format("Der Eingabewert {0} liegt nicht in den erlaubten Grenzen!", decVal.ToString());
                        return new ValidationResult(false, strValidString);
                    }
                    else
                    {
                        // decVal ist OK!
                    }
                }
                else
                {
                    string strValidString = string.Format("Grenz-Wert erfordert eine Eingabe!");
                    return new ValidationResult(false, strValidString);
                }
            }
            catch (Exception)
            {
                // Format errors, values too large for decimal, and cast failures all end here.
                return new ValidationResult(false, "Eingabe kann nicht in Zahl (Integer) umgewandelt werden (illegale Zeichen)");
            } // ende catch fehlerhafte Zahl

            // alles ok
            return new ValidationResult(true, null);
        } // ende Validate

    }
}
