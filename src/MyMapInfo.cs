/// <summary>
/// Adds to MapInfo two timers, a monster ID, current and maximum monster counts, a fight counter
/// and a new-map flag. Each property only stores and returns its field, so timers change only when
/// assigned and MonsterCount is not held to MonsterMax.
/// </summary>
public class MyMapInfo : MapInfo
{
    private int nBossTimer;
    private int nMonsterTimer;
    private int nMonsterID;
    private int nMonsterCount;
    private int nMonsterMax;
    /// <summary>
    /// These two are set explicitly to 0 and false, matching the defaults the other fields get.
    /// </summary>
    private int nFightWithMonsterTimes = 0;
    private bool bNewMapOpen = false;

    public int BossTimer
    {
        set { this.nBossTimer = value; }
        get { return this.nBossTimer; }
    }

    public int MonsterTimer
    {
        set { this.nMonsterTimer = value; }
        get { return this.nMonsterTimer; }
    }

    public int MonsterID
    {
        set { this.nMonsterID = value; }
        get { return this.nMonsterID; }
    }

    public int MonsterCount
    {
        set { this.nMonsterCount = value; }
        get { return this.nMonsterCount; }
    }

    public int MonsterMax
    {
        set { this.nMonsterMax = value; }
        get { return this.nMonsterMax; }
    }

    public int FightWithMonsterTimes
    {
        set { this.nFightWithMonsterTimes = value; }
        get { return this.nFightWithMonsterTimes; }
    }

    public bool IsNewMapOpen
    {
        set { this.bNewMapOpen = value; }
        get { return this.bNewMapOpen; }
    }
}
