// Stand-in for the Addressables package's Addressables class: plain, not the engine. It serves the Resources root:
// an address is a file's path under it with its extension, a group key names a folder and lists the files in it
// and in its sub-folders, as an Addressables folder entry does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        /// <summary>
        /// Only Union exists here, and LoadAssetsAsync ignores its mode argument and always merges
        /// the keys' locations; Addressables also has UseFirst and Intersection.
        /// </summary>
        public enum MergeMode
        {
            Union = 1
        }

        /// <summary>
        /// Only a string key is read here: any other key gives a null address and a failed load,
        /// whereas Addressables also takes keys such as an AssetReference.
        /// </summary>
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string address = key as string;
            return new AsyncOperationHandle<TObject>(new AddressableOperation(() => Load(address, typeof(TObject))));
        }

        public static AsyncOperationHandle<IList<IResourceLocation>> LoadResourceLocationsAsync(object key)
        {
            string name = key as string;
            return new AsyncOperationHandle<IList<IResourceLocation>>(new AddressableOperation(() => Locate(name)));
        }

        // Loads every asset found under any of the keys (addresses or groups), in key order; callback sees each one.
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(IEnumerable keys, Action<TObject> callback, MergeMode mode)
        {
            List<string> names = keys is string one ? new List<string> { one } : keys.Cast<object>().Select(k => k as string).ToList();
            return new AsyncOperationHandle<IList<TObject>>(new AddressableOperation(() =>
            {
                List<string> addresses = names.SelectMany(k => Locate(k).Select(l => l.PrimaryKey)).Distinct().ToList();
                if (addresses.Count == 0)
                {
                    Debug.LogError("Addressables: no location for keys " + string.Join(", ", names));
                    return null;
                }
                List<TObject> assets = new List<TObject>();
                foreach (string address in addresses)
                {
                    object asset = Load(address, typeof(TObject));
                    if (asset == null)
                    {
                        return null;
                    }
                    assets.Add((TObject)asset);
                    callback?.Invoke((TObject)asset);
                }
                return assets;
            }));
        }

        /// <summary>
        /// One Release here ends the operation at once; Addressables counts references, shares one
        /// operation among loads of the same key and frees it only when the last handle is
        /// released.
        /// </summary>
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
            AddressableOperation.Check(handle.op);
            handle.op.Release();
        }

        public static void Release(AsyncOperationHandle handle)
        {
            AddressableOperation.Check(handle.op);
            handle.op.Release();
        }

        private static object Load(string address, Type type)
        {
            string file = address == null ? null : Path.Combine(Resources.Root, address);
            Object asset = file != null && File.Exists(file) ? Resources.LoadFile(file, type) : null;
            if (asset == null)
            {
                Debug.LogError("Addressables: no asset of type " + type.Name + " at address \"" + address + "\"");
                return null;
            }
            return asset;
        }

        // An address gives its own location; a group key gives the files in its folder and sub-folders, sorted.
        private static IList<IResourceLocation> Locate(string key)
        {
            List<IResourceLocation> locations = new List<IResourceLocation>();
            if (string.IsNullOrEmpty(key))
            {
                return locations;
            }
            string root = Resources.Root;
            if (File.Exists(Path.Combine(root, key)))
            {
                locations.Add(new FileLocation(key, TypeOf(key)));
                return locations;
            }
            string folder = GroupFolder(root, key);
            if (folder == null)
            {
                return locations;
            }
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string name = Path.GetFileName(file);
                if (!name.StartsWith(".") && !name.EndsWith(".meta"))
                {
                    string address = Relative(root, file);
                    locations.Add(new FileLocation(address, TypeOf(address)));
                }
            }
            return locations;
        }

        // The group key is a folder path under the root, either with '/' or with one keyword standing for every '/'.
        private static string GroupFolder(string root, string key)
        {
            if (Directory.Exists(Path.Combine(root, key)))
            {
                return Path.Combine(root, key);
            }
            foreach (string dir in Directory.GetDirectories(root, "*", SearchOption.AllDirectories))
            {
                string[] parts = Relative(root, dir).Split('/');
                int separators = key.Length - parts.Sum(p => p.Length);
                if (parts.Length < 2 || separators <= 0 || separators % (parts.Length - 1) != 0 || !key.StartsWith(parts[0], StringComparison.Ordinal))
                {
                    continue;
                }
                string keyword = key.Substring(parts[0].Length, separators / (parts.Length - 1));
                if (string.Join(keyword, parts) == key)
                {
                    return dir;
                }
            }
            return null;
        }

        private static string Relative(string root, string path)
        {
            return Path.GetRelativePath(root, path).Replace('\\', '/');
        }

        // The main asset type a file gives, by its extension.
        private static Type TypeOf(string address)
        {
            switch (Path.GetExtension(address).ToLowerInvariant())
            {
                case ".prefab":
                    return typeof(GameObject);
                case ".txt":
                case ".lua":
                case ".json":
                case ".bytes":
                case ".xml":
                case ".csv":
                    return typeof(TextAsset);
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".tga":
                    return typeof(Texture2D);
                case ".spriteatlas":
                    return typeof(U2D.SpriteAtlas);
                case ".mat":
                    return typeof(Material);
                case ".mp3":
                case ".ogg":
                case ".wav":
                    return typeof(AudioClip);
                case ".anim":
                    return typeof(AnimationClip);
                case ".controller":
                    return typeof(RuntimeAnimatorController);
                case ".shader":
                    return typeof(Shader);
                case ".asset":
                    // A Spine asset, known by the names Spine's export gives its files.
                    return address.EndsWith("_SkeletonData.asset") ? typeof(Spine.Unity.SkeletonDataAsset)
                        : address.EndsWith("_Atlas.asset") ? typeof(Spine.Unity.SpineAtlasAsset)
                        : address.Contains("/ReferenceAssets/") ? typeof(Spine.Unity.AnimationReferenceAsset) : typeof(Object);
                default:
                    return typeof(Object);
            }
        }
    }
}
