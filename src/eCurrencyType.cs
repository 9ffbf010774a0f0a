/*
 * Two currency kinds: Coin is 0 and Diamond is 1.
 */
using UnityEngine;

public enum eCurrencyType
{
    Coin,
    Diamond,
}
