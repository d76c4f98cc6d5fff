/*
 * Adds per-player values to HeroInfo: MaxHP, Exp, IsBattle and CreateTime, each a plain stored
 * field. Construction runs the RoleInfo, HeroInfo and MyHeroInfo Init methods in that order, all
 * empty, so IsBattle starts false and CreateTime at default(DateTime).
 */
using System;

/// <summary>
/// 玩家所擁有的英雄資訊
/// </summary>
public class MyHeroInfo : HeroInfo
{
    #region 變數宣告
    private float nMaxHP;
    private double dExp;
    private bool bBattle;
    private DateTime createTime;
    #endregion

    #region 建構子
    public MyHeroInfo()
    {
        this.Init();
    }
    #endregion

    #region 函數
    #region Init
    public void Init()
    {
    }
    #endregion
    #endregion

    #region 屬性
    #region MaxHP
    /// <summary>
    /// Hides RoleInfo.MaxHP with its own field, so a value set through a RoleInfo or HeroInfo
    /// reference is not seen here, and the reverse.
    /// </summary>
    public float MaxHP
    {
        get { return this.nMaxHP; }
        set { this.nMaxHP = value; }
    }
    #endregion

    #region Exp
    public double Exp
    {
        get { return this.dExp; }
        set { this.dExp = value; }
    }
    #endregion

    #region IsBattle
    public bool IsBattle
    {
        get { return this.bBattle; }
        set { this.bBattle = value; }
    }
    #endregion

    public DateTime CreateTime {
        get {
            return createTime;
        }
        set {
            createTime = value;
        }
    }
    #endregion
}
