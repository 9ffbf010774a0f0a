/// <summary>
/// Starts at one, so default(eSex), zero, is neither named value.
/// </summary>
public enum eSex
{
    Male = 1,
    Female = 2,
}
