/*
 * Signs HTTP requests with an OAuth 1.0 Authorization header and runs the PIN-based token
 * exchange. GetAuthorizeUrl clears the tokens, fetches a request token and returns the page where
 * it is authorised; GetAccessToken then swaps that token and the user's PIN for the access token.
 * token and tokenSecret are shared by every step: each Send signs with whatever they hold, and
 * ReadTokens overwrites both from the reply.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Web;
using System.Windows.Forms;

// Small OAuth 1.0 client of the (hidden) Twitter commands: PLAINTEXT signature, request/access token exchange.
public class OAuthClient
{
    public enum HttpMethodKind
    {
        GET,
        POST
    }

    private const string ConsumerKey = "YOUR-TWITTER-CONSUMER-KEY";
    private const string ConsumerSecret = "YOUR-TWITTER-CONSUMER-SECRET";
    private const string RequestTokenUrl = "https://api.twitter.com/oauth/request_token";
    private const string AuthorizeUrl = "https://api.twitter.com/oauth/authorize";
    private const string AccessTokenUrl = "https://api.twitter.com/oauth/access_token";
    private string token = string.Empty;
    private string tokenSecret = string.Empty;

    public void SetToken(string t)
    {
        token = t ?? string.Empty;
    }

    public void SetTokenSecret(string t)
    {
        tokenSecret = t ?? string.Empty;
    }

    public string GetToken()
    {
        return token;
    }

    public string GetTokenSecret()
    {
        return tokenSecret;
    }

    public string UrlEncode(string s)
    {
        return Uri.EscapeDataString(s ?? string.Empty);
    }

    public string Send(HttpMethodKind method, string url, string data)
    {
        using (WebClient client = new WebClient())
        {
            client.Headers[HttpRequestHeader.Authorization] = AuthorizationHeader();
            if (method == HttpMethodKind.POST)
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                return client.UploadString(url, data ?? string.Empty);
            }
            // For GET the data joins the query string, after "&" when the URL already has a "?"
            // and after "?" otherwise.
            return client.DownloadString(string.IsNullOrEmpty(data) ? url : url + (url.Contains("?") ? "&" : "?") + data);
        }
    }

    // Gets a request token and returns the page where the user authorises it.
    public string GetAuthorizeUrl()
    {
        // Both are cleared so the request-token call is signed with the consumer secret alone and
        // carries no oauth_token.
        token = string.Empty;
        tokenSecret = string.Empty;
        // oauth_callback=oob asks for a PIN shown to the user instead of a redirect.
        ReadTokens(Send(HttpMethodKind.POST, RequestTokenUrl, "oauth_callback=oob"));
        return AuthorizeUrl + "?oauth_token=" + UrlEncode(token);
    }

    // Exchanges the authorised request token and its PIN for the access token.
    public void GetAccessToken(string requestToken, string pin)
    {
        // tokenSecret still holds the request token's secret from GetAuthorizeUrl, and that secret
        // signs this call.
        token = requestToken;
        ReadTokens(Send(HttpMethodKind.POST, AccessTokenUrl, "oauth_verifier=" + UrlEncode(pin)));
    }

    private void ReadTokens(string answer)
    {
        NameValueCollection values = HttpUtility.ParseQueryString(answer);
        // A missing field leaves an empty string rather than null.
        token = values["oauth_token"] ?? string.Empty;
        tokenSecret = values["oauth_token_secret"] ?? string.Empty;
    }

    private string AuthorizationHeader()
    {
        // Sorted by name, so the header always lists its parameters in alphabetical order.
        SortedDictionary<string, string> p = new SortedDictionary<string, string>();
        p["oauth_consumer_key"] = ConsumerKey;
        p["oauth_nonce"] = Guid.NewGuid().ToString("N");
        p["oauth_signature_method"] = "PLAINTEXT";
        // Whole seconds since the Unix epoch, in UTC.
        p["oauth_timestamp"] = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
        p["oauth_version"] = "1.0";
        // The PLAINTEXT signature is the encoded consumer secret and the encoded token secret
        // joined by "&"; with no token secret it ends in "&".
        p["oauth_signature"] = UrlEncode(ConsumerSecret) + "&" + UrlEncode(tokenSecret);
        if (token.Length > 0)
        {
            p["oauth_token"] = token;
        }
        // Each value is encoded once more here, so the "&" in the signature appears as %26.
        return "OAuth " + string.Join(", ", p.Select(x => x.Key + "=\"" + UrlEncode(x.Value) + "\""));
    }
}

// One tweet (text and date) in the tweets list of a chart.
public class PositionRowControl : UserControl
{
    public PositionRowControl(string a, string b)
    {
        // b goes in a 16-pixel gray label and a in a 34-pixel one, both docked to the top of the
        // 52-pixel row.
        Size = new Size(320, 52);
        Controls.Add(new Label { Text = b, Dock = DockStyle.Top, Height = 16, ForeColor = Color.Gray });
        Controls.Add(new Label { Text = a, Dock = DockStyle.Top, Height = 34 });
    }
}
