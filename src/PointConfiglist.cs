/*
 * A plain holder for a billing point, a price and a quantity, each an int property over a private
 * field with no checks.
 */
using UnityEngine;
using UnityEngine.UI;


public class PointConfiglist
{
    private int _quantity;
    private int _billingPoint;
    private int _price;

    public int Quantity
    {
        get { return _quantity; }
        set { _quantity = value; }
    }
    public int BillingPoint
    {
        get { return _billingPoint; }
        set { _billingPoint = value; }
    }
    public int Price
    {
        get { return _price; }
        set { _price = value; }
    }
}
