/*
 * Extension methods that fetch the Lua table from an attached LuaComponent, or null when there is
 * none, and that assign images or textures, either directly or loaded by path through
 * ResourcesManager, then resize them.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

public static class ComponentExtension
{
    public static LuaTable GetLuaComponent(this Component target)
    {
        var luaComponent = target.GetComponent<LuaComponent>();

        if (luaComponent == null)
            return null;

        return luaComponent.luaEnv;
    }
    
    public static void SetSpriteN(this Image target, Sprite sprite)
    {
        target.sprite = sprite;
        // SetNativeSize resizes the RectTransform to the sprite's pixel size, so it must follow
        // the assignment.
        target.SetNativeSize();
    }
    
    public static void SetTextureN(this RawImage target, Texture texture)
    {
        target.texture = texture;
        target.SetNativeSize();
    }
    
    public static void SetSpriteNativePath(this Image target, string path)
    {
        target.sprite = ResourcesManager.Instance.loader.LoadSprite(path);
        target.SetNativeSize();
    }

    public static void SetTextureNativePath(this RawImage target, string path)
    {
        target.texture = ResourcesManager.Instance.loader.LoadTexture(path);
        target.SetNativeSize();
    }
}
