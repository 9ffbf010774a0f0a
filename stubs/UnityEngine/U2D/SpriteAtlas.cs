// Stand-in for Unity's SpriteAtlas (sprites looked up by name): plain, not the engine.
using System.IO;

namespace UnityEngine.U2D
{
    // An atlas file "X.spriteatlas" (its content is ignored; an empty placeholder will do) holds the sprites of the
    // folder "X" beside it: GetSprite("a") loads "X/a.<any extension>" as a Sprite through Resources and returns a
    // new clone of it, as Unity does; null when the folder has no such file.
    public class SpriteAtlas : Object
    {
        string m_Folder;

        internal override void OnAssetLoaded(string file)
        {
            m_Folder = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file));
        }

        public Sprite GetSprite(string name)
        {
            if (m_Folder == null || string.IsNullOrEmpty(name) || !Directory.Exists(m_Folder))
            {
                return null;
            }
            foreach (string f in Directory.GetFiles(m_Folder, name + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"))
                {
                    var sprite = Resources.LoadFile(f, typeof(Sprite)) as Sprite;
                    return sprite == null ? null : Instantiate(sprite);
                }
            }
            return null;
        }
    }
}
