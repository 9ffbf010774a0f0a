/*
 * Forwards Unity's 2D collision enter, exit and stay messages to assignable callbacks, skipping
 * any left unset.
 */
using UnityEngine;

public class OnCollision2D: MonoBehaviour {
    public Callback enter;
    public Callback exit;
    public Callback stay;
    
    private void OnCollisionEnter2D(Collision2D collision) {
        enter?.Invoke(collision);
    }

    private void OnCollisionExit2D(Collision2D collision) {
        exit?.Invoke(collision);
    }

    private void OnCollisionStay2D(Collision2D collision) {
        stay?.Invoke(collision);
    }

    /// <summary>
    /// Shared callback type receiving the collision data.
    /// </summary>
    public delegate void Callback(Collision2D collision);
}
