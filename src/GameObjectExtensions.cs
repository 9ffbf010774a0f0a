/*
 * Extension methods, exposed to Lua through the XLua attribute, that attach Lua-script components
 * to a GameObject and fetch their Lua tables back. Adding a component saves the script name with
 * LuaComponentMultiple.SaveLuaScriptName first, then adds the component and returns its luaEnv
 * table. Lookups match LuaComponentMultiple components by their LuaScriptName. Each Component
 * overload works on that component's GameObject, and the file also holds helpers for destroying
 * all children and toggling active state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using SuperScrollView;
using XLua;
using TMPro;

[LuaCallCSharp(GenFlag.No)]
public static class GameObjectExtensions
{
	public static LuaTable AddLuaComponent(this GameObject target, string LuaScriptName)
	{
		// The name is saved before AddComponent because Unity runs the new component's Awake
		// inside AddComponent on an active object, so the name is already stored by then.
		LuaComponentMultiple.SaveLuaScriptName(target, LuaScriptName);
		return target.AddComponent<LuaComponent>().luaEnv;
	}

	public static LuaTable AddLuaComponent(this Component target, string LuaScriptName)
	{
		LuaComponentMultiple.SaveLuaScriptName(target.gameObject, LuaScriptName);
		return target.gameObject.AddComponent<LuaComponent>().luaEnv;
	}

	public static LuaTable GetLuaComponent(this GameObject target)
	{
		// Only the first LuaComponent is read; null comes back when there is none.
		var comp = target.GetComponent<LuaComponent>();
		if (comp == null) {
			return null;
		}
		return comp.luaEnv;
	}

	public static void RemoveAllChild(this Transform target)
	{
		int count = target.childCount;
		// Destroy is deferred to the end of the frame, so childCount and the child indices stay
		// unchanged while the loop runs, and the children still exist until then.
		for (int i = 0; i < count; ++i) {
			UnityEngine.Object.Destroy(target.GetChild(i).gameObject);
		}
	}
	public static void RemoveAllChild(this GameObject target)
	{
		RemoveAllChild(target.transform);
	}

	public static void RemoveAllChild(this Component target)
	{
		RemoveAllChild(target.transform);
	}

	public static void SetGameObjectActive(this GameObject target, bool value)
	{
		target.SetActive(value);
	}

	public static void SetGameObjectActive(this Component target, bool value)
	{
		SetGameObjectActive(target.gameObject, value);
	}

	public static LuaTable AddLuaComponentMultiple(this GameObject target, string LuaScriptName)
	{
		LuaComponentMultiple.SaveLuaScriptName(target, LuaScriptName);
		return target.AddComponent<LuaComponentMultiple>().luaEnv;
	}

	public static LuaTable AddLuaComponentMultiple(this Component target, string LuaScriptName)
	{
		return AddLuaComponentMultiple(target.gameObject, LuaScriptName);
	}
	//--------------------------------------

	public static LuaTable GetLuaComponentMultiple(this GameObject target, string LuaScriptName)
	{
		LuaComponentMultiple[] comps = target.GetComponents<LuaComponentMultiple>();
		// Matching is by exact, case-sensitive string equality; the first match in component order
		// wins, and null comes back if none matches.
		foreach (var comp in comps) {
			if (comp.LuaScriptName == LuaScriptName) {
				return comp.luaEnv;
			}
		}
		return null;
	}

	public static LuaComponentMultiple GetLuaComponentMultiple_(this GameObject target, string LuaScriptName)
	{
		LuaComponentMultiple[] comps = target.GetComponents<LuaComponentMultiple>();
		foreach (var comp in comps)
		{
			if (comp.LuaScriptName == LuaScriptName)
			{
				return comp;
			}
		}
		return null;
	}

	public static LuaTable GetLuaComponentMultiple(this Component target, string LuaScriptName)
	{
		return GetLuaComponentMultiple(target.gameObject, LuaScriptName);
	}

	public static LuaComponentMultiple GetLuaComponentMultiple_(this Component target, string LuaScriptName)
	{
		return GetLuaComponentMultiple_(target.gameObject, LuaScriptName);
	}
	//--------------------------------------

	public static LuaTable[] GetLuaComponentMultiples(this GameObject target, string LuaScriptName)
	{
		LuaComponentMultiple[] comps = target.GetComponents<LuaComponentMultiple>();
		List<LuaTable> luaTables = new List<LuaTable>();
		// Every match is collected; no match gives an empty array, not null.
		foreach (var comp in comps) {
			if (comp.LuaScriptName == LuaScriptName) {
				luaTables.Add(comp.luaEnv);
			}
		}
		return luaTables.ToArray();
	}

	public static LuaTable[] GetLuaComponentMultiples(this Component target, string LuaScriptName)
	{
		return GetLuaComponentMultiples(target.gameObject, LuaScriptName);
	}
	//--------------------------------------

	public static LuaTable GetOrAddLuaComponentMultiple(this GameObject target, string LuaScriptName)
	{
		var ret = GetLuaComponentMultiple(target, LuaScriptName);
		// A null here also covers a match whose luaEnv is null, in which case another component is
		// added rather than the existing one reused.
		if (ret == null) {
			return AddLuaComponentMultiple(target, LuaScriptName);
		}
		return ret;
	}

	public static LuaTable GetOrAddLuaComponentMultiple(this Component target, string LuaScriptName)
	{
		return GetOrAddLuaComponentMultiple(target.gameObject, LuaScriptName);
	}
}
