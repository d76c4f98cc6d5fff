/*
 * Adds to PropInfo a Count and several totals, all plain pass-throughs starting at zero. Nothing
 * here derives AllPrice from the per-currency totals or any total from Count, so each holds only
 * what a caller last wrote.
 */
using UnityEngine;

public class MyPropInfo : PropInfo
{
    private int nCount;

    /// <summary>
    /// The totals are long, so they can go past the 2,147,483,647 limit that caps the int Count and
    /// AllCount.
    /// </summary>
    private long nAllCoinPrice;
    private long nAllDiamondPrice;
    private long nAllFamePrice;
    private long nAllCashPrice;
    private long nAllPrice;
    private int nAllCount;

    public int Count
    {
        set { this.nCount = value; }
        get { return this.nCount; }
    }

    public long AllCoinPrice
    {
        set { this.nAllCoinPrice = value; }
        get { return this.nAllCoinPrice; }
    }

    public long AllDiamondPrice
    {
        set { this.nAllDiamondPrice = value; }
        get { return this.nAllDiamondPrice; }
    }

    public long AllFamePrice
    {
        set { this.nAllFamePrice = value; }
        get { return this.nAllFamePrice; }
    }

    public long AllCashPrice
    {
        set { this.nAllCashPrice = value; }
        get { return this.nAllCashPrice; }
    }

    public long AllPrice
    {
        set { this.nAllPrice = value; }
        get { return this.nAllPrice; }
    }

    public int AllCount
    {
        set { this.nAllCount = value; }
        get { return this.nAllCount; }
    }
}
