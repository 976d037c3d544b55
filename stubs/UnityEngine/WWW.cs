// Stand-in for UnityEngine.WWW and UnityEngine.WWWForm: forms as posted by the code, downloads through HttpClient.
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly List<(string name, byte[] contents, string fileName)> files = new List<(string, byte[], string)>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            files.Add((fieldName, contents, fileName));
        }

        // url-encoded, or multipart when binary data was added (as Unity sends it)
        internal HttpContent ToContent()
        {
            if (files.Count == 0)
                return new FormUrlEncodedContent(fields);
            MultipartFormDataContent multipart = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> field in fields)
                multipart.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
            foreach (var file in files)
                multipart.Add(new ByteArrayContent(file.contents), file.name, file.fileName);
            return multipart;
        }
    }

    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        private readonly Task<byte[]> task;
        private bool yielded;

        public WWW(string url)
        {
            task = url.StartsWith("file://") ? System.IO.File.ReadAllBytesAsync(url.Substring(7)) : Networking.UnityWebRequest.httpClient.GetByteArrayAsync(url);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            // The version is ignored and nothing is cached, so each call downloads again, whereas
            // Unity reuses a cached bundle of that version.
            return new WWW(url);
        }

        // done in the frame after it is yielded, as UnityWebRequestAsyncOperation
        public override bool keepWaiting
        {
            get
            {
                if (!yielded) { yielded = true; return true; }
                try { task.Wait(); } catch (System.AggregateException) { }
                return false;
            }
        }

        // the engine draws nothing: the texture keeps its size
        public void LoadImageIntoTexture(Texture2D texture)
        {
        }

        public AssetBundle assetBundle
        {
            // Each access gives a new, empty bundle whatever was downloaded, whereas Unity builds
            // the bundle from the downloaded data.
            get { return new AssetBundle(); }
        }

        public void Dispose()
        {
        }
    }
}
