/// <summary>
/// Plain row of int and string fields. LitJson, as ConfigMgr uses it, fills such fields from JSON
/// keys of the same name.
/// </summary>
public class GfxCfg
{
    public int id;
    public string name;
    public int scale;
    public int isLoop;
    public string enter;
    public string animation;
    public string leave;
    public string layer2;
    public string audio;
    public int flipY;
    public int offsetX;
    public int offsetY;
    public int rotationX;
    public int efxDelay;
    public int node;
    public string desc;


}
