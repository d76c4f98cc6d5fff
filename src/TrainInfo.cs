/// <summary>
/// Holds one training level's data as plain get/set properties with no checks: the level, a success
/// rate, several resource costs and a reward granted on first clear, per the field comments. The
/// constructor calls Init, which sets nothing, so every value stays zero until a caller assigns it.
/// Values are stored and returned unchanged, and nothing here derives, validates or limits them.
/// </summary>
public class TrainInfo
{
    private int nLv;//等级
    private int nSuccessRate;//成功率
    private int nCoin;//消耗金币
    private int nCrystal;//消耗水晶
    private int nWindStone;//消耗风石
    private int nWaterStone;
    private int nFireStone;
    private int nSoilStone;
    private int nExtraHP;//第一次通关额外奖励英雄魂
             
    public TrainInfo()
    {
        Init();
    }

    public void Init()
    {

    }

    public int Lv
    {
        get { return nLv; }
        set { nLv = value; }
    }

    public int SuccessRate
    {
        get { return nSuccessRate; }
        set { nSuccessRate = value; }
    }

    public int Coin
    {
        get { return nCoin; }
        set { nCoin = value; }
    }

    public int Crystal
    {
        get { return nCrystal; }
        set { nCrystal = value; }
    }

    public int WindStone
    {
        get { return nWindStone; }
        set { nWindStone = value; }
    }

    public int WaterStone
    {
        get { return nWaterStone; }
        set { nWaterStone = value; }
    }

    public int FireStone
    {
        get { return nFireStone; }
        set { nFireStone = value; }
    }

    public int SoilStone
    {
        get { return nSoilStone; }
        set { nSoilStone = value; }
    }

    public int ExtraHP
    {
        get { return nExtraHP; }
        set { nExtraHP = value; }
    }
}
