/// <summary>
/// A decoded protocol answer, with the request's time cost (seconds) and its URL.
/// </summary>
public class ProtocolMsg
{
    public TotalContent content;
    public long cost;
    public string url;

    public ProtocolMsg(TotalContent content, long cost, string url)
    {
        this.content = content;
        this.cost = cost;
        this.url = url;
    }
}
