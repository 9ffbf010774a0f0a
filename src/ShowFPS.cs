using UnityEngine;

/// <summary>
/// Counts frames since Start; OnGUI draws nothing, so the interval, quality and draw-toggle fields
/// are never read here.
/// </summary>
public class ShowFPS : MonoBehaviour
{
    public float f_UpdateInterval = 0.5f;

    private float f_LastInterval;

    private int i_Frames;

    private float f_Fps;

    private float f_downQualityTimeInterval = 5f;

    private float f_lastDownQualityTime;

    private int i_downQualityFrames = 30;

    private bool mb_bDrawInGUI;

    public void SwitchDrawInGUI()
    {
        mb_bDrawInGUI = !mb_bDrawInGUI;
    }

    void Start()
    {
        this.f_LastInterval = Time.realtimeSinceStartup;
        this.i_Frames = 0;
    }

    void OnGUI()
    {
    }
    
    void Update()
    {
        this.i_Frames++;
    }
}
