// HTTP GET against the back end; relative URLs are resolved against Settings.BackEndUrl.
using System;
using System.Net;
using System.Text;

public class HttpRequester
{
    public string Get(string url)
    {
        Uri address = new Uri(new Uri(M4.Properties.Settings.Default.BackEndUrl), url);
        using (WebClient client = new WebClient())
        {
            client.Encoding = Encoding.UTF8;
            return client.DownloadString(address);
        }
    }
}
