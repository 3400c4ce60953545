// Stand-in for Unity's WWW and WWWForm with no network: a request is printed and completes at once with
// no response text. Like Unity's WWW (a CustomYieldInstruction) it is an IEnumerator, so
// `yield return www` in a coroutine waits while it is not done, which here is never.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        /// <summary>The url-encoded body: name=value&amp;...</summary>
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : IEnumerator
    {
        public WWW(string url, WWWForm form)
        {
            Console.WriteLine("[www] POST " + url + " (" + form.data.Length + " bytes): no network");
        }

        public bool isDone { get { return true; } }
        public string text { get { return ""; } }
        public void Dispose() { }

        // IEnumerator: waits while not done.
        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return !isDone; }
        void IEnumerator.Reset() { }
    }
}
