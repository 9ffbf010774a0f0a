/*
 * Forwards Unity's 2D trigger enter, exit and stay messages for this GameObject to public
 * delegates, skipping any that are unset; stay arrives once per physics step for as long as the
 * overlap lasts.
 */
using UnityEngine;

public class OnTrigger2D : MonoBehaviour
{
    public delegate void Callback(Collider2D collision);
    public Callback enter;
    public Callback exit;
    public Callback stay;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (enter != null)
            enter(collision);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (exit != null)
            exit(collision);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (stay != null)
            stay(collision);
    }
}
