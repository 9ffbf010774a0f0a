/// <summary>
/// Kind of a tip; None (a plain TipData) is shown by nobody.
/// </summary>
public enum eTipType
{
    None,
    Dialog,
    Hint,
    Choice,
    Wait
}
