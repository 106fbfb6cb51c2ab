/*
 * WebClient that can add an If-Modified-Since header to its next HTTP request. GetWebRequest sets
 * the header when IfModifiedSince has a value, then clears the property, so only one request
 * carries it.
 */
using System;
using System.Net;
namespace GeniePlugin
{
   public class UpdateClient : WebClient
    {
        public DateTime? IfModifiedSince { get; set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            
            HttpWebRequest httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                if (IfModifiedSince.HasValue)
                {
                    httpRequest.IfModifiedSince = IfModifiedSince.Value;
                    IfModifiedSince = null;
                }

            }
            return request;
            }
    }
}
