/*
 * Declares LargeAreaElement, a plain class with no members and no behaviour.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class LargeAreaElement
{

}
