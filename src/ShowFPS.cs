using UnityEngine;

/// <summary>
/// Counts frames and works out the frame rate each f_UpdateInterval; OnGUI shows it while
/// SwitchDrawInGUI has drawing on. The quality fields are never read here.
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
        if (mb_bDrawInGUI)
        {
            GUI.Label(new Rect(10, 10, 200, 30), "FPS:" + f_Fps.ToString("f2"));
        }
    }
    
    void Update()
    {
        this.i_Frames++;
        float now = Time.realtimeSinceStartup;
        if (now > f_LastInterval + f_UpdateInterval)
        {
            f_Fps = i_Frames / (now - f_LastInterval);
            i_Frames = 0;
            f_LastInterval = now;
        }
    }
}
