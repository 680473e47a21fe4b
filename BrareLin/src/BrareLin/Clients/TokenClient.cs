/*
 * Obtains an access token by POSTing a form to the connect/token endpoint of a configurable
 * server, with the client certificate attached to the TLS connection and fixed password-grant
 * fields. GetTokenAsync reads ServerUrl, ClientId and ClientSecret at call time, so they can be
 * changed between calls. GetToken blocks on it for synchronous callers such as the gateway client
 * factory in WcfUtility. The JSON reply is mapped onto TokenResponse.
 */
using BrareLin.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace BrareLin.Clients
{
    public class TokenClient
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string ServerUrl { get; set; }

        /// <summary>
        /// Null and empty strings both select the built-in default, so passing "" for serverUrl
        /// still targets the default server.
        /// </summary>
        public TokenClient(string serverUrl = null, string clientId = null, string clientSecret = null)
        {

            if (!string.IsNullOrEmpty(serverUrl))
            {
                ServerUrl = serverUrl;
            }
            else
            {
                ServerUrl = "https://identity.cloudservices.example";

            }
            if (!string.IsNullOrEmpty(clientId))
            {
                ClientId = clientId;
            }
            else
            {
                ClientId = "<client-id>";
            }

            if (!string.IsNullOrEmpty(clientSecret))
            {
                ClientSecret = clientSecret;
            }
            else
            {
                ClientSecret = "<client-secret>";
            }
        }

        public async Task<TokenResponse> GetTokenAsync(X509Certificate2 clientCertificate, string scopes = null) {
          // Adds TLS 1.2 to the process-wide protocol set and keeps any flags already set, so the
          // change also applies to every later request in the process.
          if (!ServicePointManager.SecurityProtocol.HasFlag(SecurityProtocolType.Tls12))
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

          TokenResponse jsonResult = null;

          var uri = new Uri(new Uri(ServerUrl), "connect/token");


          HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
          request.UserAgent = "TokenClient";
          request.Method = "POST";
          request.ContentType = "application/x-www-form-urlencoded";
          request.MediaType = "application/json";
          request.ClientCertificates.Add(clientCertificate);
          List<KeyValuePair<string, string>> nvc = new List<KeyValuePair<string, string>>() {
          new KeyValuePair<string, string>("username", "certificate"),
          new KeyValuePair<string, string>("password", "certificate"),
          new KeyValuePair<string, string>("grant_type", "password")
        };
          // A null or empty scopes string sends no scope field at all, rather than an empty one.
          if (!String.IsNullOrEmpty(scopes)) {
            nvc.Add(new KeyValuePair<string, string>("scope", scopes));
          }
          nvc.Add(new KeyValuePair<string, string>("client_id", ClientId));
          nvc.Add(new KeyValuePair<string, string>("client_secret", ClientSecret));
          FormUrlEncodedContent formContent = new FormUrlEncodedContent(nvc);
          // The body is built into bytes first because ContentLength must be set before the
          // request stream is opened.
          var contentBytes = await  formContent.ReadAsByteArrayAsync();
          request.ContentLength = contentBytes.Length;
          using (var requestStream = request.GetRequestStream()) {
            requestStream.Write(contentBytes, 0, contentBytes.Length);
            requestStream.Flush();
          }
          // HttpWebRequest throws WebException for error status codes, so a rejected token request
          // surfaces as an exception rather than as a null result.
          var response = request.GetResponse();

          if (response != null) {
            using (var responseStream = new StreamReader(response.GetResponseStream())) {
              var responseText = responseStream.ReadToEnd();
              // Fields absent from the JSON keep their defaults, which are null strings and an
              // expires_in of 0.
              jsonResult = JsonConvert.DeserializeObject<TokenResponse>(responseText);
            }
          }
          return jsonResult;
        }

        

        public TokenResponse GetToken(X509Certificate2 clientCertificate, string scopes=null) {
          return AsyncHelper.RunSync(() => GetTokenAsync(clientCertificate, scopes));
        }
    }

    /// <summary>
    /// Property names match the JSON field names of an OAuth 2.0 token response, so Json.NET binds
    /// them without attributes.
    /// </summary>
    public class TokenResponse {
      public string access_token { get; set; }
      public int expires_in { get; set; }
      public string token_type { get; set; }
      public string refresh_token { get; set; }
    }

}
