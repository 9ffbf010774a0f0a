// Stand-in for the Addressables package's IResourceLocation: plain, not the engine (a file under the Resources root).
using System;

namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
        string PrimaryKey { get; }
        Type ResourceType { get; }
    }

    internal class FileLocation : IResourceLocation
    {
        internal FileLocation(string address, Type type)
        {
            PrimaryKey = address;
            ResourceType = type;
        }

        public string PrimaryKey { get; private set; }
        public Type ResourceType { get; private set; }
    }
}
