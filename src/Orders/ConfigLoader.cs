// The configuration loader: re-reads the appSettings section of M4.exe.config, so the
// views' next back-end query uses the file's current values.
using System.Configuration;

public class ConfigLoader
{
    public ConfigLoader()
    {
        ConfigurationManager.RefreshSection("appSettings");
    }
}
