/*
 * Registers button click handlers that play a sound first, and removes them again. UIListen wraps
 * the given action and returns the wrapper. UICancel and UICancelAll need that returned wrapper,
 * because RemoveListener only removes the same delegate instance that was added. UIListenAll
 * returns a map of the wrappers, ready for UICancelAll.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public static class ToolButton
{
    public static UnityAction UIListen(Button button, UnityAction unityAction, string soundKey = null)
    {
        UnityAction action = () =>
        {
            // A null soundKey only logs a message instead of playing a sound.
            if (soundKey == null)
            {
                Debug.Log("播放点击音");
            }
            else
            {
                SoundManager.Instance.PlaySound(soundKey);
            }
            // The sound plays before the action, and a null action throws here at click time
            // rather than at registration.
            unityAction.Invoke();
        };
        button.onClick.AddListener(action);
        return action;
    }

    public static void UICancel(Button button, UnityAction handle)
    {
        if (handle == null)
        {
            return;
        }
        button.onClick.RemoveListener(handle);
    }

    /// <summary>
    /// 监听所有按钮
    /// </summary>
    /// <param name="btnEventMap">按钮map</param>
    /// <param name="soundKey">按钮音效</param>
    /// <returns></returns>
    public static Dictionary<Button, UnityAction> UIListenAll(Dictionary<Button, UnityAction> btnEventMap, string soundKey = null)
    {
        Dictionary<Button, UnityAction> handleMap = new Dictionary<Button, UnityAction>();
        foreach (var btnEventPair in btnEventMap)
        {
            var action = UIListen(btnEventPair.Key, btnEventPair.Value, soundKey);
            handleMap.Add(btnEventPair.Key, action);
        }
        return handleMap;
    }

    /// <summary>
    /// 取消所有按钮
    /// </summary>
    /// <param name="handleMap"></param>
    /// <returns></returns>
    public static void UICancelAll(Dictionary<Button, UnityAction> handleMap)
    {
        if (handleMap == null)
        {
            return;
        }
        foreach (var handlePair in handleMap)
        {
            UICancel(handlePair.Key, handlePair.Value);
        }
    }
}
