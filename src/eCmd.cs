/// <summary>
/// Command codes: the network check request and reply are 0 and 1, and game commands are 101.
/// </summary>
public enum eCmd
{
    COMCMD_CHECK_ASK = 0,                   // 检测网络通畅请求
    COMCMD_CHECK_ANSWER = 1,                // 回应网络通畅请求

    GAME_CMD = 101,
}
