namespace UnityEngine.UI
{
    /// <summary>
    /// The project's Button, base of UIButtonTouch.
    /// </summary>
    public class UIButton : Button
    {
    }
}
