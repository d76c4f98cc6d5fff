using UnityEngine;

/// <summary>
/// 宠物表 (Csv/PetInfo): one row per pet Number, in Number order from 1 without gaps, so row
/// Number-1 is that pet. A species' stages are consecutive Numbers with Level 1, 2, 3.
/// </summary>
public class PetInfoManager : CsvInfoManager<PetInfoManager, PetInfo>
{
    public PetInfoManager() : base("PetInfo")
    {
    }

    public PetInfo GetInfoByNumber(int number)
    {
        return listInfo.Find(info => info.Number == number);
    }

    /// <summary>
    /// The pet at Lv with growth gro (5.0-9.9), its stats as the level-up in HttpReq.UpdateRoleList
    /// computes them: Level 2 and 3 add a hundred levels of the stage before (Number-1). The table
    /// fields come through MyPetInfo's copy of a row.
    /// </summary>
    public PetInfo GetInfoByNumberLv(int number, int lv, float gro)
    {
        PetInfo petInfo = GetInfoByNumber(number);
        PetInfo info = new MyPetInfo(petInfo);
        info.Lv = lv;
        info.Gro = gro;
        switch (petInfo.Level)
        {
            case 1:
                info.HP = lv * Mathf.Pow(gro, 1.2f) + petInfo.HP;
                break;
            case 2:
                info.HP = 4 * lv * Mathf.Pow(gro, 1.6f) + (100 * Mathf.Pow(gro, 1.2f) + petInfo.HP);
                break;
            case 3:
                info.HP = 9 * lv * Mathf.Pow(gro, 1.9f) + (400 * Mathf.Pow(gro, 1.6f) + petInfo.HP);
                break;
        }
        info.Atc = lv * petInfo.AttackGro;
        info.Def = lv * petInfo.DefenseGro;
        info.Evd = lv * petInfo.EvadeGro;
        info.Spe = lv * petInfo.SpeedGro;
        if (petInfo.Level > 1)
        {
            PetInfo parentInfo = GetInfoByNumber(number - 1);
            info.Atc += 100 * parentInfo.AttackGro;
            info.Def += 100 * parentInfo.DefenseGro;
            info.Evd += 100 * parentInfo.EvadeGro;
            info.Spe += 100 * parentInfo.SpeedGro;
        }
        return info;
    }

    /// <summary>
    /// The highest Level among the species' stages.
    /// </summary>
    public int GetLevelMax(int species)
    {
        int nLevelMax = 0;
        foreach (PetInfo info in listInfo)
        {
            if (info.Species == species && info.Level > nLevelMax)
            {
                nLevelMax = info.Level;
            }
        }
        return nLevelMax;
    }
}
