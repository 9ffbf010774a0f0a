/*
 * Key names whose values repeat their own identifiers, gathered in one class so callers use a
 * constant rather than a literal and a mistyped key fails to compile. As const values they are
 * copied into callers at build time, and changing one changes the key itself.
 */
using UnityEngine;

public class PLAYER_PREF
{
    public const string ALL_GAME_CACHE_CLEAR_FLAG = "ALL_GAME_CACHE_CLEAR_FLAG";
    public const string ACCOUNT_CACHE = "ACCOUNT_CACHE";
    public const string ACCOUNT_SETTING_CACHE = "ACCOUNT_SETTING_CACHE";
    public const string ACCOUNT_REGULAR_CACHE = "ACCOUNT_REGULAR_CACHE";
    public const string ACCOUNT_VISITOR_CACHE = "ACCOUNT_VISITOR_CACHE";
    public const string SERVER_CACHE = "SERVER_CACHE";
    public const string SEE_USER_AGREEMENT = "SEE_USER_AGREEMENT";

    public const string INSTALL_VERSION = "INSTALL_VERSION";
    public const string UPDATE_VERSION = "UPDATE_VERSION";

    public const string LOCATION = "LOCATION";

    public const string VOLUME_MUSIC = "VOLUME_MUSIC";
    public const string VOLUME_SOUND = "VOLUME_SOUND";
}
