/// <summary>
/// Report step ids; the integer value goes on the wire (optype / step).
/// </summary>
public enum eReportMsgID
{
    None = 0,
}
