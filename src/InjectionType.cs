/*
 * Serializable enum naming four injectable value kinds: string, number, GameObject, Transform.
 */
using System;
using UnityEngine;

[Serializable]
public enum InjectionType
{
    String,
    Number,
    GameObject,
    Transform,
}
