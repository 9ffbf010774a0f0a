/*
 * Plays a chain of splash images. Each index loads Prefab/UI/Splash/ plus the index under
 * NodeTarget, fades its CanvasGroup in over spawnTime, holds for showTime and fades out. It then
 * shows the next index, or after maxLogIdx hides the splash and opens UpdateResUI. Awake starts
 * the chain at index 0.
 */
using DG.Tweening;
using UnityEngine;

public class UISplash : UIBase
{
    private Transform m_tfTarget;
    float spawnTime = 0.1f;
    float showTime = 0.1f;

    /// <summary>
    /// With the value 1, indices 0 and 1 play, each taking 0.1 + 0.1 + 0.1 = 0.3 seconds, so the
    /// whole splash lasts 0.6 seconds.
    /// </summary>
    int maxLogIdx = 1;

    private void Awake()
    {
        m_tfTarget = transform.Find("NodeTarget").GetComponent<Transform>();
        ShowLog(0);
    }

    private void OnEnable()
    {
        
    }

    private void OnDisable()
    {
        
    }

    void ShowLog(int idx)
    {
        GameObject outLog = ResourcesManager.Instance.resourcesLoader.InstantiatePrefab("Prefab/UI/Splash/" + idx, m_tfTarget);
        // The prefab needs a CanvasGroup. Without one, cg is null and setting alpha throws.
        CanvasGroup cg = outLog.GetComponent<CanvasGroup>();

        Sequence seq = DOTween.Sequence();
        // Alpha is zeroed before the tween is added so the image does not show at full opacity in
        // its first frame.
        cg.alpha = 0;
        // 淡入
        seq.Append(
            DOTween.To(
                getter: () =>
                {
                    return cg.alpha;
                },
                setter: (float x) =>
                {
                    cg.alpha = x;
                },
                endValue: 1,
                duration: spawnTime
                )
            );
        // 显示
        seq.AppendInterval(showTime);
        // 淡出
        seq.Append(
            DOTween.To(
                getter:()=>
                {
                    return cg.alpha;
                },
                setter:(float x)=>
                {
                    cg.alpha = x;
                },
                endValue:0,
                duration:spawnTime
                )
            );
        // The index is compared before it is incremented, and ++idx in the callback hands the next
        // index to the recursive call. The sequence is not stored because DOTween plays it
        // automatically.
        if (idx != maxLogIdx)
        {
            seq.AppendCallback(() =>
            {
                ShowLog(++idx);
            });
        }
        else
        {
            seq.AppendCallback(() =>
            {
                UIManager.Instance.Hide<UISplash>();
                UIManager.Instance.Show<UpdateResUI>();
            });
        }
 
    }

}
