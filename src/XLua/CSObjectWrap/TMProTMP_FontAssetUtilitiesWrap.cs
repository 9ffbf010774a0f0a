/*
 * Exposes TMPro.TMP_FontAssetUtilities to Lua through xLua. __Register puts a constructor, three
 * static lookup functions and a read-only static "instance" property on the class table, and adds
 * no instance members. Each callback reads its arguments from fixed Lua stack slots and converts
 * them with the ObjectTranslator found for the calling state. It then calls the C# method and
 * pushes the results back, returning how many values it pushed. Any C# exception is caught and
 * raised as a Lua error carrying the exception text.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

using System;
using XLua;
using System.Collections.Generic;


namespace XLua.CSObjectWrap
{
    public class TMProTMP_FontAssetUtilitiesWrap 
    {
        public static void __Register(RealStatePtr L)
        {
        	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(TMPro.TMP_FontAssetUtilities);
            // The instance side is registered empty: every count passed is zero and every slot
            // given to EndObjectRegister is null, so objects of this type expose nothing beyond
            // what the translator gives all objects.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			
            
            
            
            
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // Static functions go on the class table under CLS_IDX. "instance" goes under
            // CLS_GETTER_IDX and has no matching setter, so Lua can read it but not assign it.
            Utils.BeginClassRegister(type, L, __CreateInstance, 4, 1, 0);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetCharacterFromFontAsset", _m_GetCharacterFromFontAsset_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetCharacterFromFontAssets", _m_GetCharacterFromFontAssets_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetSpriteCharacterFromSpriteAsset", _m_GetSpriteCharacterFromSpriteAsset_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "instance", _g_get_instance);
            Utils.EndClassRegister(type, L, translator);
        }

        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                // Lua passes the called class table as the first value of a __call, so exactly one
                // stack value means a call with no arguments. Any other count skips the try body
                // and reaches the error below.
                if(LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    
                    TMPro.TMP_FontAssetUtilities gen_ret = new TMPro.TMP_FontAssetUtilities();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to TMPro.TMP_FontAssetUtilities constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetCharacterFromFontAsset_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                {
                    // Arguments are read by position: 1 is the code point, 2 the font asset, 3 the
                    // fallback flag, 4 the style and 5 the weight. lua_toboolean yields false for
                    // nil or a missing slot, so omitting argument 3 turns fallbacks off.
                    uint _unicode = LuaAPI.xlua_touint(L, 1);
                    TMPro.TMP_FontAsset _sourceFontAsset = (TMPro.TMP_FontAsset)translator.GetObject(L, 2, typeof(TMPro.TMP_FontAsset));
                    bool _includeFallbacks = LuaAPI.lua_toboolean(L, 3);
                    TMPro.FontStyles _fontStyle;translator.Get(L, 4, out _fontStyle);
                    TMPro.FontWeight _fontWeight;translator.Get(L, 5, out _fontWeight);
                    
                        // The C# out parameter has no Lua counterpart, so it becomes a second
                        // return value. In Lua the call reads as `local ch, setMaterial =
                        // GetCharacterFromFontAsset(...)`.
                        bool __out_setMaterial;
                        
                        TMPro.TMP_Character gen_ret = TMPro.TMP_FontAssetUtilities.GetCharacterFromFontAsset( _unicode, _sourceFontAsset, _includeFallbacks, _fontStyle, _fontWeight, out __out_setMaterial );
                        translator.Push(L, gen_ret);
                        LuaAPI.lua_pushboolean(L, __out_setMaterial);
                        
                    
                    
                    
                    // Two values were pushed: the character and then the boolean.
                    return 2;
                }
                
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetCharacterFromFontAssets_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                {
                    // The layout matches GetCharacterFromFontAsset, but the list of font assets is
                    // inserted at slot 3, which shifts the flag, style and weight to slots 4–6.
                    // For example, `GetCharacterFromFontAssets(65, font, list, true, style,
                    // weight)`.
                    uint _unicode = LuaAPI.xlua_touint(L, 1);
                    TMPro.TMP_FontAsset _sourceFontAsset = (TMPro.TMP_FontAsset)translator.GetObject(L, 2, typeof(TMPro.TMP_FontAsset));
                    System.Collections.Generic.List<TMPro.TMP_FontAsset> _fontAssets = (System.Collections.Generic.List<TMPro.TMP_FontAsset>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<TMPro.TMP_FontAsset>));
                    bool _includeFallbacks = LuaAPI.lua_toboolean(L, 4);
                    TMPro.FontStyles _fontStyle;translator.Get(L, 5, out _fontStyle);
                    TMPro.FontWeight _fontWeight;translator.Get(L, 6, out _fontWeight);
                    
                        bool __out_setMaterial;
                        
                        TMPro.TMP_Character gen_ret = TMPro.TMP_FontAssetUtilities.GetCharacterFromFontAssets( _unicode, _sourceFontAsset, _fontAssets, _includeFallbacks, _fontStyle, _fontWeight, out __out_setMaterial );
                        translator.Push(L, gen_ret);
                        LuaAPI.lua_pushboolean(L, __out_setMaterial);
                        
                    
                    
                    
                    // Returns the character followed by the out boolean, as with the single-asset
                    // lookup.
                    return 2;
                }
                
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetSpriteCharacterFromSpriteAsset_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                {
                    // Only three positional arguments are read: the code point, the sprite asset
                    // and the fallback flag.
                    uint _unicode = LuaAPI.xlua_touint(L, 1);
                    TMPro.TMP_SpriteAsset _spriteAsset = (TMPro.TMP_SpriteAsset)translator.GetObject(L, 2, typeof(TMPro.TMP_SpriteAsset));
                    bool _includeFallbacks = LuaAPI.lua_toboolean(L, 3);
                    
                        // This method has no out parameter, so only one value goes back to Lua.
                        TMPro.TMP_SpriteCharacter gen_ret = TMPro.TMP_FontAssetUtilities.GetSpriteCharacterFromSpriteAsset( _unicode, _spriteAsset, _includeFallbacks );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_instance(RealStatePtr L)
        {
		    try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // The getter reads no arguments and pushes the current static value through the
			    // translator.
			    translator.Push(L, TMPro.TMP_FontAssetUtilities.instance);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // This return is reached only on success, because the catch block leaves through
            // luaL_error.
            return 1;
        }
        
		
		
		
		
    }
}
