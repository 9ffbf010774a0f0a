/// <summary>
/// Envelope of a protocol answer (JSON). cacheTime: seconds a stored answer stays valid.
/// </summary>
public class TotalContent
{
    public long cacheTime;
}
