// Stand-in for the maker's "modulusfe platform" web service, reached through the proxy M4.modulusfe.platform.Service:
// keeps each user-data value in a file under the user's application data folder, keyed by the three account strings
// and the key.
using System;
using System.IO;

namespace M4.modulusfe.platform
{
    public class Service
    {
        public string GetUserData(string user, string password, string site, string key)
        {
            string path = DataPath(user, password, site, key);
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        public void SetUserData(string user, string password, string site, string key, string value)
        {
            string path = DataPath(user, password, site, key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, value ?? string.Empty);
        }

        private static string DataPath(string user, string password, string site, string key)
        {
            string name = string.Join("_", user, password, site, key);
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "M4", "userdata", name);
        }
    }
}
