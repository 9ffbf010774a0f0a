// Stand-in for TextMeshPro's event hub (TMPro_EventManager, FastAction, Compute_DT_EventArgs, TMPro_ExtensionMethods): plain.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TMPro
{
    public class FastAction
    {
        private readonly List<Action> m_handlers = new List<Action>();

        /// <summary>
        /// Unlike TextMeshPro's FastAction, which ignores a handler it already holds, this stub
        /// adds it again, so Call runs it once per Add and one Remove takes away only one copy.
        /// </summary>
        public void Add(Action handler)
        {
            if (handler != null)
            {
                m_handlers.Add(handler);
            }
        }

        public void Remove(Action handler)
        {
            m_handlers.Remove(handler);
        }

        public void Call()
        {
            foreach (Action h in m_handlers.ToArray())
            {
                h();
            }
        }
    }

    public class FastAction<A>
    {
        private readonly List<Action<A>> m_handlers = new List<Action<A>>();

        public void Add(Action<A> handler)
        {
            if (handler != null)
            {
                m_handlers.Add(handler);
            }
        }

        public void Remove(Action<A> handler)
        {
            m_handlers.Remove(handler);
        }

        public void Call(A a)
        {
            foreach (Action<A> h in m_handlers.ToArray())
            {
                h(a);
            }
        }
    }

    public class FastAction<A, B>
    {
        private readonly List<Action<A, B>> m_handlers = new List<Action<A, B>>();

        public void Add(Action<A, B> handler)
        {
            if (handler != null)
            {
                m_handlers.Add(handler);
            }
        }

        public void Remove(Action<A, B> handler)
        {
            m_handlers.Remove(handler);
        }

        public void Call(A a, B b)
        {
            foreach (Action<A, B> h in m_handlers.ToArray())
            {
                h(a, b);
            }
        }
    }

    public class FastAction<A, B, C>
    {
        private readonly List<Action<A, B, C>> m_handlers = new List<Action<A, B, C>>();

        public void Add(Action<A, B, C> handler)
        {
            if (handler != null)
            {
                m_handlers.Add(handler);
            }
        }

        public void Remove(Action<A, B, C> handler)
        {
            m_handlers.Remove(handler);
        }

        public void Call(A a, B b, C c)
        {
            foreach (Action<A, B, C> h in m_handlers.ToArray())
            {
                h(a, b, c);
            }
        }
    }

    /// <summary>
    /// Empty in this stub, whereas TextMeshPro's class carries the event type and progress of a
    /// distance-field computation.
    /// </summary>
    public class Compute_DT_EventArgs
    {
    }

    /// <summary>
    /// Empty in this stub, where TextMeshPro's class holds extension methods, so code calling them
    /// will not compile against it.
    /// </summary>
    public static class TMPro_ExtensionMethods
    {
    }

    public static class TMPro_EventManager
    {
        public static readonly FastAction<object, Compute_DT_EventArgs> COMPUTE_DT_EVENT = new FastAction<object, Compute_DT_EventArgs>();
        public static readonly FastAction<bool, Material> MATERIAL_PROPERTY_EVENT = new FastAction<bool, Material>();
        public static readonly FastAction<bool, Object> FONT_PROPERTY_EVENT = new FastAction<bool, Object>();
        public static readonly FastAction<bool, Object> SPRITE_ASSET_PROPERTY_EVENT = new FastAction<bool, Object>();
        public static readonly FastAction<bool, Object> TEXTMESHPRO_PROPERTY_EVENT = new FastAction<bool, Object>();
        public static readonly FastAction<GameObject, Material, Material> DRAG_AND_DROP_MATERIAL_EVENT = new FastAction<GameObject, Material, Material>();
        public static readonly FastAction<bool> TEXT_STYLE_PROPERTY_EVENT = new FastAction<bool>();
        public static readonly FastAction<Object> COLOR_GRADIENT_PROPERTY_EVENT = new FastAction<Object>();
        public static readonly FastAction TMP_SETTINGS_PROPERTY_EVENT = new FastAction();
        public static readonly FastAction RESOURCE_LOAD_EVENT = new FastAction();
        public static readonly FastAction<bool, Object> TEXTMESHPRO_UGUI_PROPERTY_EVENT = new FastAction<bool, Object>();
        public static readonly FastAction<Object> TEXT_CHANGED_EVENT = new FastAction<Object>();

        public static void ON_MATERIAL_PROPERTY_CHANGED(bool isTTMaterial, Material mat)
        {
            MATERIAL_PROPERTY_EVENT.Call(isTTMaterial, mat);
        }

        public static void ON_FONT_PROPERTY_CHANGED(bool isChangeFontFamily, Object font_asset)
        {
            FONT_PROPERTY_EVENT.Call(isChangeFontFamily, font_asset);
        }

        public static void ON_SPRITE_ASSET_PROPERTY_CHANGED(bool isChange, Object obj)
        {
            SPRITE_ASSET_PROPERTY_EVENT.Call(isChange, obj);
        }

        public static void ON_TEXTMESHPRO_PROPERTY_CHANGED(bool isChange, Object obj)
        {
            TEXTMESHPRO_PROPERTY_EVENT.Call(isChange, obj);
        }

        public static void ON_DRAG_AND_DROP_MATERIAL_CHANGED(GameObject go, Material old_mat, Material new_mat)
        {
            DRAG_AND_DROP_MATERIAL_EVENT.Call(go, old_mat, new_mat);
        }

        public static void ON_TEXT_STYLE_PROPERTY_CHANGED(bool isChange)
        {
            TEXT_STYLE_PROPERTY_EVENT.Call(isChange);
        }

        public static void ON_COLOR_GRADIENT_PROPERTY_CHANGED(Object gradient_asset)
        {
            COLOR_GRADIENT_PROPERTY_EVENT.Call(gradient_asset);
        }

        public static void ON_TEXT_CHANGED(Object obj)
        {
            TEXT_CHANGED_EVENT.Call(obj);
        }

        public static void ON_TMP_SETTINGS_CHANGED()
        {
            TMP_SETTINGS_PROPERTY_EVENT.Call();
        }

        public static void ON_RESOURCES_LOADED()
        {
            RESOURCE_LOAD_EVENT.Call();
        }

        public static void ON_TEXTMESHPRO_UGUI_PROPERTY_CHANGED(bool isChange, Object obj)
        {
            TEXTMESHPRO_UGUI_PROPERTY_EVENT.Call(isChange, obj);
        }

        public static void ON_COMPUTE_DT_EVENT(object sender, Compute_DT_EventArgs e)
        {
            COMPUTE_DT_EVENT.Call(sender, e);
        }
    }
}
