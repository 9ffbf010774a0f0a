/*
 * Helpers for Spine's SkeletonGraphic. SetAnimationNoMix sets the animation while the graphic is
 * fully transparent and makes it opaque white after 0.01 seconds, through a coroutine on the host.
 * SetAnimation switches directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public static class SkeletonGraphicExtensions
{
    public static void SetAnimationNoMix(this SkeletonGraphic host, int trackIndex, string animationName, bool loop)
    {
        host.StartCoroutine(SetAnimationCoroutine(host, trackIndex, animationName, loop));
    }

    public static IEnumerator SetAnimationCoroutine(SkeletonGraphic host, int trackIndex, string animationName, bool loop)
    {
        // This overwrites any tint. If the host is disabled before the wait ends, the coroutine
        // stops and alpha stays 0.
        host.color = new Color(1,1,1,0);
        host.AnimationState.SetAnimation(trackIndex, animationName, loop);
        yield return new WaitForSeconds(0.01f);
        host.color = new Color(1, 1, 1, 1);
    }

    public static void SetAnimation(this SkeletonGraphic host, int trackIndex, string animationName, bool loop)
    {
        host.AnimationState.SetAnimation(trackIndex, animationName, loop);
    }
}
