/// <summary>
/// Spending in-game currency; PayCheck tests a price and Pay spends a cost.
/// Both methods take the whole total, not a unit price, and return a bool.
/// </summary>
public interface ICurrencyBehavior
{
    /// <summary>
    /// The result tells the caller whether payment took place.
    /// </summary>
    bool Pay(int cost);
    /// <summary>
    /// 付款时检测当前是否满足付款条件
    /// </summary>
    bool PayCheck(int price);
}
