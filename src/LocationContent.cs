/*
 * Shows a localized text for a numeric ID on this object's Text, fetched by running a Lua chunk.
 * It runs in edit mode too, refreshing on enable and each time ID is set.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LocationContent : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    private long id;

    public long ID
    {
        get { return id; }
        set
        {
            id = value;
            RefreshView();
        }
    }

    private Image image;
    
    private Text text;

    private void Awake()
    {
        BindView();
    }

    private void OnEnable()
    {
        RefreshView();
    }

    private void OnDisable()
    {
    }

    private void RefreshView()
    {
        var str = GetLocationStr();

        if (text != null)
        {
            text.text = str;
        }
    }

    private void BindView()
    {
        image = GetComponent<Image>();
        text = GetComponent<Text>();
    }

    private string GetLocationStr()
    {   
        // Builds the chunk with the ID inside its source and takes the first return value; a
        // non-string result becomes null.
        return XLuaManager.Instance.DoString("return LuaGame.textMgr:GetText("+ID+")", "chunk")[0] as string;
    }
}
