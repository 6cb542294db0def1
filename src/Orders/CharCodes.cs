// The character helpers: number checks for text input and character codes for separators.
using System.Globalization;

public static class CharCodes
{
    public static bool IsNumeric(string text)
    {
        double value;
        // Parses in the current culture and allows grouping, so "1,234.5" passes under en-US.
        return double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value);
    }

    public static string DecimalSeparator()
    {
        return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
    }

    public static char ToChar(int code)
    {
        // The unchecked cast keeps the low 16 bits of code.
        return (char)code;
    }
}
