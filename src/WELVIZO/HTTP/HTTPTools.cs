using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

using System; // Important for the use of Action<>

namespace WELVIZO.HTTP
{
    public static class HTTPTools
    {
        /// <summary>
        /// Coroutine; it must be run through StartCoroutine. The callback receives the body text
        /// and the error string.
        /// </summary>
        public static IEnumerator SentHttpPostRequest(string url, Dictionary<string, string> headers, Action<string, string> response)
        {
            // The array holds two zero bytes, which are sent as the body.
            byte[] bytes = new byte[2]; // We need an non null bytes array for any request
            WWW www = new WWW(url, bytes, headers); // Make a  request through www object with differnet headers
            yield return www; // Wait for a response
            response(www.text, www.error); // Give response as a Action<> method
            www.Dispose();
        }

        /// <summary>
        /// The callback receives the HTTP status code and the error string.
        /// </summary>
        public static IEnumerator SentHttpDeleteRequest(string url, Dictionary<string, string> headers, Action<long, string> response)
        {
            UnityWebRequest uwr = UnityWebRequest.Delete(url);
            // headers must not be null, because enumerating null throws.
            foreach (KeyValuePair<string, string> entry in headers)
            {
                uwr.SetRequestHeader(entry.Key, entry.Value);
            }

            uwr.method = "DELETE";

            yield return uwr.SendWebRequest();
            response(uwr.responseCode, uwr.error);
            uwr.Dispose();
        }
    }
}
