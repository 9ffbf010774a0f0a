/// <summary>
/// One entry of a UIList; index is the entry's own position, which selection compares with.
/// </summary>
public class UIListData
{
    public int index;
}
