/*
 * Serves bytes already in memory as a request's download data, so a cached response can reach the
 * same callbacks as a network one.
 */
using UnityEngine.Networking;

/// <summary>
/// 直接返回缓存数据的下载处理器
/// </summary>
public class CachedDownloadHandler : DownloadHandlerScript
{
    private readonly byte[] cachedData;

    public CachedDownloadHandler(byte[] data)
    {
        cachedData = data;
    }

    protected override byte[] GetData()
    {
        return cachedData;
    }
}
