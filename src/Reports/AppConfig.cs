using System;

/// Values read from the configuration at start and shared by the views.
public static class AppConfig
{
    public static string FirstSetting { get; set; }

    public static string SecondSetting { get; set; }

    public static string SiteId { get; set; } = string.Empty;

    public static string DefaultSymbol
    {
        get { return "EURUSD"; }
    }

    public static DateTime CurrentDate
    {
        get { return DateTime.Today; }
    }

    public static DateTime Today
    {
        get { return DateTime.Today; }
    }
}
