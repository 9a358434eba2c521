/*
 * Plain data: frame, object and upgrade keys plus coin and bill prices.
 */
using UnityEngine;

public class DescriptionId : MonoBehaviour {
    public int frame, obj, upgrade, priceCoins, priceBills;
    
    
}
