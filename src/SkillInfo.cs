/*
 * Holds one skill's settings as plain get/set properties over private fields. No setter validates
 * or relates its value to another field, so range checks such as a non-negative Num or a
 * StartFrame matching Start are up to the caller.
 */
using System;

public class SkillInfo
{
    private int nID;
    private string strName;
    private string strIntro;
    private int nType;
    private int nBase;
    private int nP;
    private int nNum;
    private int nStart;
    private int nStartFrame;
    private int nHit;
    private int nHitFrame;
    
    /// <summary>
    /// Assigns nothing, so every int starts at 0 and Name and Intro start at null until set.
    /// </summary>
    public SkillInfo()
    {
    }
    // 编号
    public int ID
    {
        get { return nID; }
        set { nID = value; }
    }

    // 名称
    public string Name
    {
        get { return strName; }
        set { strName = value; }
    }

    // 介绍
    public string Intro
    {
        get { return strIntro; }
        set { strIntro = value; }
    }

    // 类型
    public int Type
    {
        get { return nType; }
        set { nType = value; }
    }

    // 基础伤害
    public int Base
    {
        get { return nBase; }
        set { nBase = value; }
    }

    // 伤害值P
    public int P
    {
        get { return nP; }
        set { nP = value; }
    }

    // 个数
    public int Num
    {
        get { return nNum; }
        set { nNum = value; }
    }

    // 起始距离
    public int Start
    {
        get { return nStart; }
        set { nStart = value; }
    }

    // 起始距离帧数
    public int StartFrame
    {
        get { return nStartFrame; }
        set { nStartFrame = value; }
    }

    // 击中距离
    public int Hit
    {
        get { return nHit; }
        set { nHit = value; }
    }

    // 击中距离帧数
    public int HitFrame
    {
        get { return nHitFrame; }
        set { nHitFrame = value; }
    }
}
