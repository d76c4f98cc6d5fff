/// <summary>
/// 新手引导表 (Csv/GuideInfo): the tutorial steps in order; row 0 (guide 1, step 101001) is where
/// a new player starts. Scene, Popup and Type are enum names; Button "null" means no button, else
/// NNNN names the field guideNNNN of the screen or popup.
/// </summary>
public class GuideInfoManager : CsvInfoManager<GuideInfoManager, GuideInfo>
{
    /// <summary>
    /// The last step GuideScene moved on from.
    /// </summary>
    public int currentGuideID;
    public int currentStepID;

    public GuideInfoManager() : base("GuideInfo")
    {
    }

    /// <summary>
    /// The step and its row index; null and -1 when no row has these IDs.
    /// </summary>
    public GuideInfo GetInfoByStepID(int guideID, int stepID, out int index)
    {
        index = listInfo.FindIndex(info => info.GuideID == guideID && info.StepID == stepID);
        return GetInfo(index);
    }
}
