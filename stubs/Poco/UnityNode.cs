// Stand-in for the Poco SDK's Unity node (Poco.AbstractNode, Poco.UnityNode): plain, describes the stand-in's object tree.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Poco
{
    public class AbstractNode
    {
        public virtual AbstractNode getParent()
        {
            return null;
        }

        public virtual List<AbstractNode> getChildren()
        {
            return new List<AbstractNode>();
        }

        public virtual object getAttr(string attrName)
        {
            return null;
        }

        public virtual Dictionary<string, object> enumerateAttrs()
        {
            return new Dictionary<string, object>();
        }
    }

    public class UnityNode : AbstractNode
    {
        // Component type name -> node type; the first entry whose component the object has wins.
        public static Dictionary<string, string> TypeNames = new Dictionary<string, string>
        {
            { "Button", "Button" },
            { "Toggle", "Toggle" },
            { "Slider", "Slider" },
            { "InputField", "InputField" },
            { "ScrollRect", "ScrollView" },
            { "Text", "Text" },
            { "TextMeshProUGUI", "Text" },
            { "TextMeshPro", "Text" },
            { "RawImage", "Image" },
            { "Image", "Image" },
            { "Canvas", "Canvas" },
            { "Camera", "Camera" },
        };
        public static string DefaultTypeName = "GameObject";

        private static readonly string[] s_attrNames = { "name", "type", "visible", "text", "pos", "size", "anchorPoint", "clickable", "components" };

        private readonly GameObject m_go;

        public UnityNode(GameObject go)
        {
            m_go = go;
        }

        public override AbstractNode getParent()
        {
            Transform parent = m_go.transform.parent;
            return parent != null ? new UnityNode(parent.gameObject) : null;
        }

        public override List<AbstractNode> getChildren()
        {
            var children = new List<AbstractNode>();
            foreach (Transform child in m_go.transform)
            {
                children.Add(new UnityNode(child.gameObject));
            }
            return children;
        }

        public override object getAttr(string attrName)
        {
            switch (attrName)
            {
                case "name":
                    return m_go.name;
                case "type":
                    return GetTypeName();
                case "visible":
                    return m_go.activeInHierarchy;
                case "text":
                    return GetText();
                case "pos":
                    return GetPos();
                case "size":
                    return GetSize();
                case "anchorPoint":
                    RectTransform rt = m_go.GetComponent<RectTransform>();
                    return rt != null ? new List<object> { rt.pivot.x, 1f - rt.pivot.y } : new List<object> { 0.5f, 0.5f };
                case "clickable":
                    foreach (Component c in m_go.GetComponents<Component>())
                    {
                        if (c is IPointerClickHandler)
                        {
                            return true;
                        }
                    }
                    return false;
                case "components":
                    var names = new List<object>();
                    foreach (Component c in m_go.GetComponents<Component>())
                    {
                        names.Add(c.GetType().Name);
                    }
                    return names;
            }
            return null;
        }

        public override Dictionary<string, object> enumerateAttrs()
        {
            var attrs = new Dictionary<string, object>();
            foreach (string attrName in s_attrNames)
            {
                object value = getAttr(attrName);
                if (value != null)
                {
                    attrs[attrName] = value;
                }
            }
            return attrs;
        }

        public static bool SetText(GameObject go, string text)
        {
            if (go == null)
            {
                return false;
            }
            var uiText = go.GetComponent<UnityEngine.UI.Text>();
            if (uiText != null)
            {
                uiText.text = text;
                return true;
            }
            var tmpUGUI = go.GetComponent<TMPro.TextMeshProUGUI>();
            if (tmpUGUI != null)
            {
                tmpUGUI.text = text;
                return true;
            }
            var tmp = go.GetComponent<TMPro.TextMeshPro>();
            if (tmp != null)
            {
                tmp.text = text;
                return true;
            }
            return false;
        }

        private string GetTypeName()
        {
            var present = new HashSet<string>();
            foreach (Component c in m_go.GetComponents<Component>())
            {
                present.Add(c.GetType().Name);
            }
            foreach (KeyValuePair<string, string> pair in TypeNames)
            {
                if (present.Contains(pair.Key))
                {
                    return pair.Value;
                }
            }
            return DefaultTypeName;
        }

        private string GetText()
        {
            var uiText = m_go.GetComponent<UnityEngine.UI.Text>();
            if (uiText != null)
            {
                return uiText.text;
            }
            var tmpUGUI = m_go.GetComponent<TMPro.TextMeshProUGUI>();
            if (tmpUGUI != null)
            {
                return tmpUGUI.text;
            }
            var tmp = m_go.GetComponent<TMPro.TextMeshPro>();
            return tmp != null ? tmp.text : null;
        }

        // Screen position of the pivot, normalised to 0..1 with the origin at the top left.
        private List<object> GetPos()
        {
            Vector2 p = RectTransformUtility.WorldToScreenPoint(null, m_go.transform.position);
            return new List<object> { p.x / Screen.width, 1f - p.y / Screen.height };
        }

        // Size of the rect on screen (its scale included), normalised to 0..1.
        private List<object> GetSize()
        {
            RectTransform rt = m_go.GetComponent<RectTransform>();
            if (rt == null)
            {
                return new List<object> { 0f, 0f };
            }
            float sx = 1f, sy = 1f;
            for (Transform t = rt; t != null; t = t.parent)
            {
                sx *= t.localScale.x;
                sy *= t.localScale.y;
            }
            return new List<object> { rt.rect.width * sx / Screen.width, rt.rect.height * sy / Screen.height };
        }
    }
}
