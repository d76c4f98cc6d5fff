/*
 * Adds to PropInfo a LeftCount int with no lower bound and an IsHot flag, both plain
 * pass-throughs.
 */
using UnityEngine;

public class ShopPropInfo : PropInfo
{
    private int nLeftCount;
    private bool bHot;

    public int LeftCount
    {
        set { this.nLeftCount = value; }
        get { return this.nLeftCount; }
    }

    public bool IsHot
    {
        set { this.bHot = value; }
        get { return this.bHot; }
    }
}
