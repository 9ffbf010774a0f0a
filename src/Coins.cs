/*
 * Currency holds a type and an integer balance and deducts prices through Pay. Pay first calls the
 * virtual PayCheck, so the Coin and Diamond overrides, which pop a Tips dialog on a shortfall, run
 * inside every Pay. Coin also formats its balance as two units at 1000 to one.
 */
using UnityEngine;

/* 
/* 货币工具类
 */

public class Currency : ICurrencyBehavior
{
    eCurrencyType m_type;
    public eCurrencyType type
    {
        get { return m_type; }
        set { m_type = value; }
    }

    /// <summary>
    /// 代表角色对应货币的总金额
    /// </summary>
    int m_amount;
    public int amount
    {
        get { return m_amount; }
        set {  m_amount = value;  }
    }

    /// <summary>
    /// 购买物品时的支付货币(扣费)
    /// </summary>
    /// <param name="totalPrice"></param>
    /// <returns></returns>
    public virtual bool Pay(int totalPrice)
    {
        // Virtual dispatch means a subclass refusal, with its dialog, stops the payment before
        // amount changes.
        if (PayCheck(totalPrice) == false)
        {
            return false;
        }
        amount -= totalPrice;
        return true;
    }

    /// <summary>
    /// 支付时的检测金额是否够用,可以直接给错误提示
    /// </summary>
    /// <param name="totalPrice"></param>
    /// <returns></returns>
    public virtual bool PayCheck(int totalPrice)
    {
        // A price equal to the balance passes and leaves zero.
        if (totalPrice > amount)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 要显示的当前货币的字符串格式，简单的不需要覆盖此方法
    /// </summary>
    /// <returns></returns>
    public virtual string ToStr()
    {
        return amount.ToString();
    }

}



/// <summary>
/// 铜币
/// </summary>
public class Coin : Currency
{
    public Coin()
    {
        // Fixes the type so callers can tell currencies apart through the type property.
        this.type = eCurrencyType.Coin;
    }

    /// <summary>
    /// 支付检测
    /// </summary>
    /// <returns></returns>
    public override bool PayCheck(int totalPrice)
    {
        bool isok = base.PayCheck(totalPrice);
        if (isok == false)
        {
            Tips.Instance.ShowDialog("钱两不足");
        }
        return isok;
    }   

    /// <summary>
    /// 铜币 两文 xxx
    /// </summary>
    /// <returns></returns>
    public override string ToStr()
    {
        /// 三位有效数字，其中最后一位为文
        int liang = amount / 1000;
        // Whole thousands become 两 and the remainder 文: 12005 gives 12 and 5.
        int wen = amount % 1000;

		// Pads 文 to three digits, so 12005 shows as "12两 005文".
		return string.Format("{0}两 {1}文", liang, wen.ToString("000"));
    }
    public string ToShortStr()
    {
        /// 三位有效数字，其中最后一位为文
        int liang = amount / 1000;
        int wen = amount % 1000;

        // Unpadded, so the same 12005 shows as "12两 5文".
        return string.Format("{0}两 {1}文", liang, wen.ToString());
    }
}

/// <summary>
/// 钻石 
/// </summary>
public class Diamond : Currency
{
    public Diamond()
    {
        this.type = eCurrencyType.Diamond;
    }

    /// <summary>
    /// 支付检测
    /// </summary>
    /// <returns></returns>
    public override bool PayCheck(int totalPrice)
    {
        bool isok = base.PayCheck(totalPrice);
        if (isok == false)
        {
            Tips.Instance.ShowDialog("钻石");
        }
        return isok;
    }   
}
