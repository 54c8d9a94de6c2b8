// Stand-in for UnityEngine.WWWForm (engine, not rebuilt; plain stand-in): the fields and files of a form to post.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
    /// <summary>Form fields and files; WebRequestComponent posts it url-encoded without files, multipart with files.</summary>
    public class WWWForm
    {
        public List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public List<(string name, byte[] data, string fileName, string mime)> files = new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, null, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) =>
            files.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));

        public bool containsFiles => files.Count > 0;
        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            { "Content-Type", containsFiles ? "multipart/form-data" : "application/x-www-form-urlencoded" }
        };
        /// <summary>The url-encoded body (fields only).</summary>
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&",
            fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
    }
}
