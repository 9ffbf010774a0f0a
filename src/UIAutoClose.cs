/*
 * Hides its GameObject about 2.5 seconds after the first frame; the gameObject check skips this if
 * the object was destroyed.
 */
using System.Collections;
using UnityEngine;

public class UIAutoClose : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(AutoClose());
    }

    IEnumerator AutoClose()
    {
        yield return 0;
        yield return new WaitForSeconds(2.5f);
        if (gameObject)
        {
            gameObject.SetActive(false);
        }
    }
}
