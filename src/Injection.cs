/*
 * Serializable record holding an InjectionType, a key and one field per value kind.
 */
using UnityEngine;

[System.Serializable]
public class Injection
{
	public InjectionType type;
	public string key;
	public string valueString;
	public float valueNumber;
	public GameObject	valueGameObject;
	public Transform	valueTransform;
}
