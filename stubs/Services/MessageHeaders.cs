// Part of the cloud service stand-ins: reads the SolleRio message headers of the call being served.
using System.Collections.Generic;
using System.ServiceModel;

namespace Enterprise.StandIns
{
    public static class MessageHeaders
    {
        public const string Namespace = "http://cloud.vendor.example/sollerio";

        /// <summary>
        /// The header's value, or null when the call has none; a repeated header gives the last.
        /// </summary>
        public static string Read(string name)
        {
            string value = null;
            var headers = OperationContext.Current.IncomingMessageHeaders;
            for (int i = 0; i < headers.Count; i++)
            {
                if (headers[i].Name == name && headers[i].Namespace == Namespace)
                    value = headers.GetHeader<string>(i);
            }
            return value;
        }

        /// <summary>
        /// The OrganizationId, TraceCorrelationId and TraceSourceApplication headers of the call,
        /// each as often as it was sent.
        /// </summary>
        public static List<string> Trace()
        {
            var seen = new List<string>();
            var headers = OperationContext.Current.IncomingMessageHeaders;
            for (int i = 0; i < headers.Count; i++)
            {
                if (headers[i].Namespace == Namespace && headers[i].Name != "Token")
                    seen.Add(headers[i].Name + "=" + headers.GetHeader<string>(i));
            }
            return seen;
        }
    }
}
