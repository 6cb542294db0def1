// Stand-in for AutoUpdater.NET (AutoUpdaterDotNET), which is not served here: Start fetches the update description at
// the given address in the background and reads it; it installs nothing.
using System.Net;
using System.Threading;

namespace AutoUpdaterDotNET
{
    public static class AutoUpdater
    {
        public static void Start(string appCastUrl)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadString(appCastUrl);
                    }
                }
                catch (WebException)
                {
                }
            });
        }
    }
}
