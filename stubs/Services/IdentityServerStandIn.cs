// Stand-in for the identity server (a sign-in service, so a plain stand-in): an HttpListener on
// the given https prefix answering POST connect/token with a new bearer token in JSON when the
// form carries the password grant (grant_type=password, username, password); anything else is
// refused with 400. The tokens it issued are what the gateway stand-ins accept.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace Enterprise.StandIns
{
    public class IdentityServerStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, bool> issuedTokens = new ConcurrentDictionary<string, bool>();

        public IdentityServerStandIn(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(Serve);
        }

        public bool IsIssued(string token) => issuedTokens.ContainsKey(token);

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            var form = HttpUtility.ParseQueryString(body);
            string json;
            if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath.EndsWith("/connect/token")
                && form["grant_type"] == "password" && !string.IsNullOrEmpty(form["username"]) && !string.IsNullOrEmpty(form["password"]))
            {
                var token = Guid.NewGuid().ToString("N");
                issuedTokens[token] = true;
                json = "{\"access_token\":\"" + token + "\",\"expires_in\":3600,\"token_type\":\"Bearer\"}";
            }
            else
            {
                context.Response.StatusCode = 400;
                json = "{\"error\":\"invalid_grant\"}";
            }
            var bytes = Encoding.UTF8.GetBytes(json);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
