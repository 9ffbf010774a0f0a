/// <summary>
/// Both methods take the whole total, not a unit price, and return a bool.
/// </summary>
public interface ICurrencyBehavior
{
    bool Pay(int totalPrice);
    bool PayCheck(int totalPrice);
}
