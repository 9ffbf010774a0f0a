// Stand-in for Unity's DownloadHandler, DownloadHandlerBuffer and DownloadHandlerScript: plain, not the engine.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler
    {
        private byte[] received = Array.Empty<byte>();

        internal void Receive(byte[] bytes)
        {
            received = bytes;
        }

        public byte[] data
        {
            get { return GetData(); }
        }

        public string text
        {
            get
            {
                byte[] bytes = GetData();
                return bytes == null ? null : Encoding.UTF8.GetString(bytes);
            }
        }

        protected virtual byte[] GetData()
        {
            return received;
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>
    /// Here data and text return the whole received body, while Unity's DownloadHandlerScript
    /// stores nothing unless a subclass overrides GetData.
    /// </summary>
    public class DownloadHandlerScript : DownloadHandler
    {
    }
}
