/// <summary>
/// A monster is driven like a hero.
/// </summary>
public class EMonsterAtorCtrl : EHeroAtorCtrl
{
}
