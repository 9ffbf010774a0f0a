// Stand-in for TextMeshPro's font and sprite assets and their character lookup: plain tables, no glyph rendering.
using System.Collections.Generic;

namespace TMPro
{
    [System.Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
    }

    public enum FontWeight
    {
        Regular = 400,
        Bold = 700,
    }

    public class TMP_Character
    {
        public uint unicode;
        public uint glyphIndex;
    }

    public class TMP_SpriteCharacter
    {
        public uint unicode;
        public string name;
    }

    public class TMP_FontAsset : UnityEngine.Object
    {
        public List<TMP_Character> characterTable = new List<TMP_Character>();
        public List<TMP_FontAsset> fallbackFontAssetTable = new List<TMP_FontAsset>();
    }

    public class TMP_SpriteAsset : UnityEngine.Object
    {
        public List<TMP_SpriteCharacter> spriteCharacterTable = new List<TMP_SpriteCharacter>();
        public List<TMP_SpriteAsset> fallbackSpriteAssets = new List<TMP_SpriteAsset>();
    }

    public class TMP_FontAssetUtilities
    {
        private static TMP_FontAssetUtilities s_instance;

        public static TMP_FontAssetUtilities instance
        {
            get { return s_instance ?? (s_instance = new TMP_FontAssetUtilities()); }
        }

        // The out flag is true when the character comes from another asset than the one asked
        // (a fallback), so the caller has to switch to that asset's material.
        public static TMP_Character GetCharacterFromFontAsset(uint unicode, TMP_FontAsset sourceFontAsset, bool includeFallbacks, FontStyles fontStyle, FontWeight fontWeight, out bool isAlternativeTypeface)
        {
            // fontStyle and fontWeight are ignored in this stub. TextMeshPro uses them to take a
            // bold or italic typeface from the asset's font weight table, and its
            // isAlternativeTypeface reports that choice.
            isAlternativeTypeface = false;
            if (sourceFontAsset == null)
            {
                return null;
            }
            var visited = new HashSet<TMP_FontAsset>();
            TMP_FontAsset found;
            TMP_Character character = Find(unicode, sourceFontAsset, includeFallbacks, visited, out found);
            isAlternativeTypeface = character != null && found != sourceFontAsset;
            return character;
        }

        // Searches the given list in order (each with its fallbacks when asked); the source asset
        // is not searched again.
        public static TMP_Character GetCharacterFromFontAssets(uint unicode, TMP_FontAsset sourceFontAsset, List<TMP_FontAsset> fontAssets, bool includeFallbacks, FontStyles fontStyle, FontWeight fontWeight, out bool isAlternativeTypeface)
        {
            isAlternativeTypeface = false;
            if (fontAssets == null)
            {
                return null;
            }
            var visited = new HashSet<TMP_FontAsset>();
            if (sourceFontAsset != null)
            {
                visited.Add(sourceFontAsset);
            }
            foreach (TMP_FontAsset asset in fontAssets)
            {
                TMP_FontAsset found;
                TMP_Character character = Find(unicode, asset, includeFallbacks, visited, out found);
                if (character != null)
                {
                    isAlternativeTypeface = found != sourceFontAsset;
                    return character;
                }
            }
            return null;
        }

        public static TMP_SpriteCharacter GetSpriteCharacterFromSpriteAsset(uint unicode, TMP_SpriteAsset spriteAsset, bool includeFallbacks)
        {
            return FindSprite(unicode, spriteAsset, includeFallbacks, new HashSet<TMP_SpriteAsset>());
        }

        private static TMP_Character Find(uint unicode, TMP_FontAsset asset, bool includeFallbacks, HashSet<TMP_FontAsset> visited, out TMP_FontAsset found)
        {
            found = null;
            if (asset == null || !visited.Add(asset))
            {
                return null;
            }
            // Only the entries already in characterTable are searched; a dynamic TextMeshPro font
            // asset also adds a missing character from its source font when it can.
            foreach (TMP_Character character in asset.characterTable ?? new List<TMP_Character>())
            {
                if (character != null && character.unicode == unicode)
                {
                    found = asset;
                    return character;
                }
            }
            if (includeFallbacks && asset.fallbackFontAssetTable != null)
            {
                foreach (TMP_FontAsset fallback in asset.fallbackFontAssetTable)
                {
                    TMP_Character character = Find(unicode, fallback, true, visited, out found);
                    if (character != null)
                    {
                        return character;
                    }
                }
            }
            return null;
        }

        private static TMP_SpriteCharacter FindSprite(uint unicode, TMP_SpriteAsset asset, bool includeFallbacks, HashSet<TMP_SpriteAsset> visited)
        {
            if (asset == null || !visited.Add(asset))
            {
                return null;
            }
            foreach (TMP_SpriteCharacter character in asset.spriteCharacterTable ?? new List<TMP_SpriteCharacter>())
            {
                if (character != null && character.unicode == unicode)
                {
                    return character;
                }
            }
            if (includeFallbacks && asset.fallbackSpriteAssets != null)
            {
                foreach (TMP_SpriteAsset fallback in asset.fallbackSpriteAssets)
                {
                    TMP_SpriteCharacter character = FindSprite(unicode, fallback, true, visited);
                    if (character != null)
                    {
                        return character;
                    }
                }
            }
            return null;
        }
    }
}
