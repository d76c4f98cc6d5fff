/// <summary>
/// 充值表 (Csv/RechargeInfo): the diamond packages. The recharge screen lists rows 1 on, so row 0
/// is a placeholder; UserInfo.RechargeTimes holds one count per row.
/// </summary>
public class RechargeInfoManager : CsvInfoManager<RechargeInfoManager, RechargeInfo>
{
    public RechargeInfoManager() : base("RechargeInfo")
    {
    }
}
