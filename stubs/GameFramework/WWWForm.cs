// Stand-in for UnityEngine.WWWForm (engine, not rebuilt; plain stand-in): the fields and files of a form to post.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Form fields and files; WebRequestComponent posts it url-encoded without files, multipart with files.</summary>
    public class WWWForm
    {
        /// <summary>
        /// Unity's WWWForm has data and headers properties. This stub has neither, only these
        /// lists.
        /// </summary>
        public List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public List<(string name, byte[] data, string fileName, string mime)> files = new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, null, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) =>
            files.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
    }
}
