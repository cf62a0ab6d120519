/*
 * Sends a message to the device as an HTTP GET and returns the whole response body as a string,
 * using the message text as a path resolved against the base URI.
 */
using System;
using System.IO;
using System.Net;

namespace garbenia.device.sdk
{
    public class HttpMessageTransactor : IMessageTransactor
    {
        private readonly Uri baseUri;

        public HttpMessageTransactor(Uri baseUri)
        {
            this.baseUri = baseUri;
        }

        #region IMessageTransactor Members

        public string TransactMessage(string message)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(baseUri, message));
            request.Method = "GET";
            using HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            using StreamReader reader = new StreamReader(response.GetResponseStream());
            return reader.ReadToEnd();
        }

        public string TransactMessage(string message, int timeout)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(baseUri, message));
            request.Method = "GET";
            // HttpWebRequest.Timeout is in milliseconds; the first overload leaves the default.
            request.Timeout = timeout;
            using HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            using StreamReader reader = new StreamReader(response.GetResponseStream());
            return reader.ReadToEnd();
        }

        #endregion
    }
}
