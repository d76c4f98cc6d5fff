/*
 * Holds two independent name strings, BoyName and GirlName, each a plain read-write pass-through
 * that starts null until assigned.
 */
using UnityEngine;

public class HeroNameInfo
{
    private string strBoyName;
    private string strGirlName;

    public string BoyName
    {
        set { this.strBoyName = value; }
        get { return this.strBoyName; }
    }

    public string GirlName
    {
        set { this.strGirlName = value; }
        get { return this.strGirlName; }
    }
}
