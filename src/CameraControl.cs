/*
 * Positions a camera each time outside code calls FixPosition: the camera goes to a given local
 * position plus an adjustable offset. It also runs short screen shakes by jittering the parent
 * transform, the shell. ShakeCamera only sets a duration, an amplitude and a flag; the countdown
 * and the jitter both happen inside FixPosition, so a shake advances only while FixPosition keeps
 * being called. Start caches the camera, the initial offset and the parent, and the offset helpers
 * restore or adjust relative to that cached offset.
 */
using System;
using UnityEngine; 
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CameraControl : MonoBehaviour
{
    /// <summary>
    /// Jitter rate: a new random shell offset is picked at most once per 1/60 s, about 0.0167 s of
    /// accumulated frame time.
    /// </summary>
    float mb_fFps = 60f;
    /// <summary>
    /// Per-axis jitter bound; ShakeCamera overwrites it before each shake.
    /// </summary>
    float mb_fShakeAmp = 0.005f;
    float mb_fPaddingHeight = 5;
    float mb_fPaddingWidth = 5;
    
    public Vector3 mb_vOffset;
    Vector3 mb_vOffsetInit;

    private float mb_fShakeTime = 0;
    float mb_fFrameTime =0;
    bool mb_bIsShaking = false;

    Transform mb_vShellTransform;
    bool scrollEnabled = false;

    public enum ShakeType
    {
        ST_LOW = 0,
        ST_MIDDLE = 1,
        ST_HIGH = 2,
    }
    Camera mb_vCamara;

   private Vector3 mb_vScreenPosition;
   private bool mb_bInited;
    void Start()
    {

        if (mb_vCamara == null)
        {
            mb_vCamara = GetComponent<Camera>();
        }
        // Kept so ResetOffset and SetOffsetY work from the starting value instead of compounding
        // earlier changes.
        mb_vOffsetInit = mb_vOffset;
        mb_vShellTransform = transform.parent;

        SetCameraViewFreeVal();
    }
    void Init()
    {
        if (mb_bInited == false)
        {
            Vector3 minScreenBounds = mb_vCamara.ScreenToWorldPoint(new Vector3(0, 0, 100f)); ;
            Vector3 maxScreenBounds = mb_vCamara.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 100f)); ;

            float fScreenX =Mathf.Abs( maxScreenBounds.x - minScreenBounds.x); 
            float fScreenY =Mathf.Abs( maxScreenBounds.y - minScreenBounds.y);


            mb_bInited = true;
           
        }
    }

    public void SetCameraViewFreeVal()
    {

    }
    public Transform getCamreaShell()
    {
        return mb_vShellTransform;
    }


        public bool ScrollEnabled { get { return scrollEnabled; } }

        
    public void FixPosition(Vector3 position)
    {
        // The offset is applied to this transform while shaking moves the parent, so the two add
        // up without overwriting each other.
        transform.localPosition = position + mb_vOffset;

        if ( mb_bIsShaking&& mb_fShakeTime > 0)
        { 
            mb_fShakeTime -= Time.deltaTime;
            if (mb_fShakeTime <= 0)
            {
               
                // Putting the shell back at zero ends the shake with no leftover displacement.
                transform.parent.localPosition = Vector3.zero; ;
                mb_fFrameTime = 0;
                mb_bIsShaking = false;
                
            }
            else
            {

                mb_fFrameTime += Time.deltaTime;
                if (mb_fFrameTime > 1 / mb_fFps)
                {
                    mb_fFrameTime = 0;
                    transform.parent.localPosition = CreateRandomVector3(mb_fShakeAmp);
                    
                }
            }
        }
      
    }
    

        public void PlayerEnterWorldInit()
        {
            FixPositionToPlayer();
            // Relies on Start having already stored the parent in mb_vShellTransform.
            mb_vShellTransform.position = Vector3.zero;

        }
        private void FixPositionToPlayer()
        {
        }


        public void ResetOffset()
    {
        mb_vOffset = mb_vOffsetInit;
    }
    public void SetOffsetY(float fOffsetY)
    {
        // Relative to the initial offset, not cumulative: with an initial y of 2, SetOffsetY(1)
        // gives 3 however many times it is called.
        mb_vOffset.y = mb_vOffsetInit.y + fOffsetY;
    }
    public void UpdateLogic()
    {
        
    }
    Vector3 CreateRandomVector3( float fAmp)
    {
        // Random.value lies in [0,1], so each axis lands in [-mb_fShakeAmp, +mb_fShakeAmp]; for
        // ST_HIGH that is up to 0.15 either way.
        float fX = mb_fShakeAmp * ( -1 + 2 * UnityEngine.Random.value);
        float fY = mb_fShakeAmp * ( -1 + 2 * UnityEngine.Random.value);
        float fZ = mb_fShakeAmp * ( -1 + 2 * UnityEngine.Random.value);
        Vector3 vPos = new Vector3(fX,fY,fZ);
        return vPos;
    }
    public void ShakeCamera(int iType = 0)
    {
        // Integers outside 0 to 2 reach the default case, which uses the same values as ST_LOW;
        // calling during a shake restarts its timer with the new values.
        switch((ShakeType)iType)
        {
            case ShakeType.ST_LOW:
                {
                    mb_fShakeTime = 0.2f;
                    mb_fShakeAmp = 0.05f;
                 }
                break;
            case ShakeType.ST_MIDDLE:
                {
                    mb_fShakeTime = 0.25f;
                    mb_fShakeAmp = 0.1f;
                }
                break;
            case ShakeType.ST_HIGH:
                {
                    mb_fShakeTime = 0.3f;
                    mb_fShakeAmp = 0.15f;
                }
                break;
            default :
                {
                    mb_fShakeTime = 0.2f;
                    mb_fShakeAmp = 0.05f;
                }
                break;
        }
                    mb_bIsShaking = true;

    }
    
}
