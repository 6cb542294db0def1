// Display texts of the orders views' enums: words split, parsing inverts it
// (a defined number parses too; unknown text gives the enum's 0 member, the views' "no status").
using System;
using System.Text.RegularExpressions;

internal static class EnumText
{
    public static string Of(Enum value)
    {
        // Underscores become spaces, and words split where lowercase meets uppercase.
        // "Partial_Fill" and "PartialFill" both give "Partial Fill".
        return Regex.Replace(value.ToString().Replace('_', ' '), "(?<=[a-z])(?=[A-Z])", " ");
    }

    public static T Parse<T>(string text) where T : struct, Enum
    {
        int number;
        // Numbers are tried first, so "2" gives member 2 when it is defined.
        if (int.TryParse(text, out number) && Enum.IsDefined(typeof(T), number))
        {
            return (T)Enum.ToObject(typeof(T), number);
        }
        foreach (T value in Enum.GetValues(typeof(T)))
        {
            // Case-insensitive match on the trimmed text. Null counts as empty.
            if (string.Equals(Of(value), (text ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
            {
                return value;
            }
        }
        return default(T);
    }
}
