// The number helpers: grid cell values to rounded doubles / decimals (0 when not a number).
using System;
using System.Globalization;

public static class DecimalHelper
{
    private const NumberStyles Styles = NumberStyles.Float | NumberStyles.AllowThousands;

    /// <summary>
    /// Rounds to 5 decimal places, for example 1.234567 becomes 1.23457.
    /// </summary>
    public static double Format(double value)
    {
        return Math.Round(value, 5);
    }

    /// <summary>
    /// Reads the text in the current culture and accepts thousands separators. In en-US, "1,234.5"
    /// gives 1234.5, while null or text that is not a number gives 0.
    /// </summary>
    public static double Format(object value)
    {
        double result;
        return double.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), Styles, CultureInfo.CurrentCulture, out result)
                   ? Format(result)
                   : 0.0;
    }

    /// <summary>
    /// Works like Format but keeps full decimal precision and does not round.
    /// </summary>
    public static decimal ToDecimal(object value)
    {
        decimal result;
        return decimal.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), Styles, CultureInfo.CurrentCulture, out result)
                   ? result
                   : 0m;
    }
}
