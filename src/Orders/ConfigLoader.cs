// The configuration loader: re-reads the appSettings section of M4.exe.config. The back-end URL is a
// typed setting (M4.Properties.Settings), read once, so an edited URL takes effect at the next start.
using System.Configuration;

public class ConfigLoader
{
    public ConfigLoader()
    {
        // Discards the cached section, so the next AppSettings read comes from the file.
        ConfigurationManager.RefreshSection("appSettings");
    }
}
