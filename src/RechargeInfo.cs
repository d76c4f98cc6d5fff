/*
 * Stores eight plain read-write values: ID, Price, Diamond and two generic params as ints, Name
 * and Remark as strings, and an IsRecom flag. No setter checks or links its value, so Price and
 * Diamond accept zero or negatives and neither is computed from the other.
 */
using UnityEngine;

public class RechargeInfo
{
    private int nID;
    private string strName;
    private string strRemark;
    private int nPrice;
    private int nDiamond;
    private bool bRecom;
    private int nParam1;
    private int nParam2;

    public int ID
    {
        set { this.nID = value; }
        get { return this.nID; }
    }

    public string Name
    {
        set { this.strName = value; }
        get { return this.strName; }
    }

    public string Remark
    {
        set { this.strRemark = value; }
        get { return this.strRemark; }
    }

    public int Price
    {
        set { this.nPrice = value; }
        get { return this.nPrice; }
    }

    public int Diamond
    {
        set { this.nDiamond = value; }
        get { return this.nDiamond; }
    }

    public bool IsRecom
    {
        set { this.bRecom = value; }
        get { return this.bRecom; }
    }

    public int Param1
    {
        set { this.nParam1 = value; }
        get { return this.nParam1; }
    }

    public int Param2
    {
        set { this.nParam2 = value; }
        get { return this.nParam2; }
    }
}
