/// <summary>
/// State of a game server as shown in the server list.
/// </summary>
public enum eServerState
{
    None = 0,
    Fine = 1,
    LineUp = 2,
    Refuse = 3,
    Maintenance = 4,
    update = 5,
}
