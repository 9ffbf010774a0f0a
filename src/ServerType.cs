/// <summary>
/// Server kinds numbered 0 to 4; MAX_SERVERTYPE equals 5, one past WEBSERVER.
/// </summary>
public enum ServerType
{
    UNKNOWNSERVER,
    GAMESERVER,
    WORLDSERVER,
    LOGINSERVER,
    WEBSERVER,

    MAX_SERVERTYPE,
}
