/*
 * Hint severity levels numbered upward from 1: Info, Warn, Error.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public enum eHintType
{
    /// <summary>
    /// Starting at 1 leaves 0 unnamed, so a default eHintType matches no level.
    /// </summary>
    Info = 1,
    Warn,
    Error
}
