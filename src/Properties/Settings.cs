// The program's settings (Visual Studio style). User settings: defaults below (Mono ignores userSettings values in
// app.config and cannot save those); machine settings: applicationSettings in app.config.
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace M4.Properties
{
    /// <summary>
    /// Each property reads and writes through the base indexer, whose string key has to equal the
    /// property name exactly. ApplicationSettingsBase registers one setting per attributed property
    /// under that name, so a key that differs throws SettingsPropertyNotFoundException at run time.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized marks this same instance as thread-safe and returns it, so the cast holds.
        /// Every caller of Default shares this one object and its one set of loaded values.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// User-scoped setters change only this in-memory instance until the settings are saved,
        /// and the saved value then overrides the default given here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string ActiveFeeds
        {
            get { return (string)this["ActiveFeeds"]; }
            set { this["ActiveFeeds"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string InactiveFeeds
        {
            get { return (string)this["InactiveFeeds"]; }
            set { this["InactiveFeeds"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ErrorLog
        {
            get { return (string)this["ErrorLog"]; }
            set { this["ErrorLog"] = value; }
        }

        /// <summary>
        /// Default texts are converted to the property type by its TypeConverter with the invariant
        /// culture, so "7" becomes the int 7. The getter's cast relies on the stored value having
        /// exactly that type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("7")]
        public int History
        {
            get { return (int)this["History"]; }
            set { this["History"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("5")]
        public int Refresh
        {
            get { return (int)this["Refresh"]; }
            set { this["Refresh"] = value; }
        }

        /// <summary>
        /// The invariant text form of a Point is "X, Y", so this default is X 0, Y 0. In the same
        /// way, "1024, 700" for LastSize below gives Width 1024 and Height 700.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Point LastPos
        {
            get { return (Point)this["LastPos"]; }
            set { this["LastPos"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("1024, 700")]
        public Size LastSize
        {
            get { return (Size)this["LastSize"]; }
            set { this["LastSize"] = value; }
        }

        /// <summary>
        /// The enum converter parses this default by name, giving FormWindowState.Normal.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Normal")]
        public FormWindowState WindowState
        {
            get { return (FormWindowState)this["WindowState"]; }
            set { this["WindowState"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string Style
        {
            get { return (string)this["Style"]; }
            set { this["Style"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string Symbol
        {
            get { return (string)this["Symbol"]; }
            set { this["Symbol"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string TweetTrades
        {
            get { return (string)this["TweetTrades"]; }
            set { this["TweetTrades"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string display_name
        {
            get { return (string)this["display_name"]; }
            set { this["display_name"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string oauth_token
        {
            get { return (string)this["oauth_token"]; }
            set { this["oauth_token"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string oauth_secret
        {
            get { return (string)this["oauth_secret"]; }
            set { this["oauth_secret"] = value; }
        }

        /// <summary>
        /// Application-scoped settings have getters only: ApplicationSettingsBase treats them as
        /// read-only and does not write them back on save, so changing one means editing
        /// app.config.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("http://127.0.0.1:8700/")]
        public string BackEndUrl
        {
            get { return (string)this["BackEndUrl"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("127.0.0.1")]
        public string ServerHost
        {
            get { return (string)this["ServerHost"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("8701")]
        public int ServerPort
        {
            get { return (int)this["ServerPort"]; }
        }
    }
}
