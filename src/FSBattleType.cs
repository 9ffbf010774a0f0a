/// <summary>
/// Battle types; the value is the loading type XLuaManager routes (201 goes to LoadingMulte).
/// </summary>
public enum FSBattleType
{
    Pvp = 201
}
