/*
 * Adds to AchievementInfo two flags, IsFinished and IsGet, and two counters, Count1 and Count2,
 * all plain pass-throughs starting at false and zero. Nothing here links the counters to the
 * flags.
 */
using UnityEngine;

public class MyAchievementInfo : AchievementInfo
{
    private bool bFinished;
    private bool bGet;
    private int nCount1;
    private int nCount2;

    public bool IsFinished
    {
        set { this.bFinished = value; }
        get { return this.bFinished; }
    }

    public bool IsGet
    {
        set { this.bGet = value; }
        get { return this.bGet; }
    }

    public int Count1
    {
        set { this.nCount1 = value; }
        get { return this.nCount1; }
    }

    public int Count2
    {
        set { this.nCount2 = value; }
        get { return this.nCount2; }
    }
}
