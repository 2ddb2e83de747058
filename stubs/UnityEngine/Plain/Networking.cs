// Stand-in for Unity's UnityWebRequest, UnityWebRequestMultimedia and DownloadHandlerAudioClip (UnityEngine.Networking): reads local files only ("file://" or plain paths); no network.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        // Reads the file at once; the returned operation is already done.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            byte[] data = null;
            // An unreadable file raises no error here, unlike Unity, which reports a failed
            // request through its error and result; the handler just receives null and the request
            // looks complete.
            try
            {
                data = File.ReadAllBytes(LocalPath(url));
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            if (downloadHandler != null)
            {
                downloadHandler.Receive(this, data);
            }
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            operation.Finish();
            return operation;
        }

        internal static string LocalPath(string url)
        {
            if (url != null && url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                return new Uri(url).LocalPath;
            }
            return url;
        }

        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
        }
    }

    public abstract class DownloadHandler
    {
        // Called by SendWebRequest with the file's bytes, or null when it could not be read.
        internal abstract void Receive(UnityWebRequest request, byte[] bytes);
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        private readonly AudioType audioType;

        public AudioClip audioClip { get; private set; }

        public DownloadHandlerAudioClip(string url, AudioType audioType)
        {
            this.audioType = audioType;
        }

        public static AudioClip GetContent(UnityWebRequest www)
        {
            DownloadHandlerAudioClip handler = www.downloadHandler as DownloadHandlerAudioClip;
            return handler == null ? null : handler.audioClip;
        }

        // The clip's name is the file name; its channels, frequency and length come from the WAV or Ogg Vorbis header.
        internal override void Receive(UnityWebRequest request, byte[] bytes)
        {
            if (bytes == null)
            {
                return;
            }
            string name = Path.GetFileNameWithoutExtension(UnityWebRequest.LocalPath(request.url));
            int channels = 0, frequency = 0, samples = 0;
            if (audioType == AudioType.WAV)
            {
                ReadWav(bytes, ref channels, ref frequency, ref samples);
            }
            else if (audioType == AudioType.OGGVORBIS)
            {
                ReadOgg(bytes, ref channels, ref frequency, ref samples);
            }
            // The clip gets only a name, length and format, with no decoded sample data, unlike
            // Unity, whose handler decodes the downloaded audio into the clip.
            audioClip = AudioClip.Create(name, samples, channels, frequency, false);
        }

        // RIFF/WAVE: "fmt " gives channels, sample rate and bits; "data" gives the byte count.
        private static void ReadWav(byte[] b, ref int channels, ref int frequency, ref int samples)
        {
            int bits = 16;
            int pos = 12;
            while (pos + 8 <= b.Length)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                if (id == "fmt " && pos + 24 <= b.Length)
                {
                    channels = BitConverter.ToInt16(b, pos + 10);
                    frequency = BitConverter.ToInt32(b, pos + 12);
                    bits = BitConverter.ToInt16(b, pos + 22);
                }
                else if (id == "data")
                {
                    int bytesPerFrame = Math.Max(1, channels * bits / 8);
                    samples = Math.Min(size, b.Length - pos - 8) / bytesPerFrame;
                    return;
                }
                pos += 8 + size + (size & 1);
            }
        }

        // Ogg Vorbis: the identification header gives channels and rate; the last page's granule position is the sample count.
        private static void ReadOgg(byte[] b, ref int channels, ref int frequency, ref int samples)
        {
            for (int i = 0; i + 16 <= b.Length; i++)
            {
                if (b[i] == 1 && Encoding.ASCII.GetString(b, i + 1, 6) == "vorbis")
                {
                    channels = b[i + 11];
                    frequency = BitConverter.ToInt32(b, i + 12);
                    break;
                }
            }
            for (int i = b.Length - 14; i >= 0; i--)
            {
                if (b[i] == (byte)'O' && b[i + 1] == (byte)'g' && b[i + 2] == (byte)'g' && b[i + 3] == (byte)'S')
                {
                    samples = (int)BitConverter.ToInt64(b, i + 6);
                    return;
                }
            }
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAudioClip(uri, audioType) };
        }
    }
}
