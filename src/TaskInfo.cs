/// <summary>
/// Holds one task's data as plain get/set properties over private fields, with no checks in any
/// setter. Reward data comes in two numbered slots, and each slot has a normal and a VIP variant of
/// type, ID and value, so a slot's fields must be read together by matching suffix, for example
/// RewardType1 with RewardID1 and RewardValue1. Two target values sit alongside the slots, and the
/// class itself does not relate them to TaskType. The empty constructor assigns nothing, so strings
/// start null and ints start at zero until set.
/// </summary>
public class TaskInfo 
{
    private string strObjectID;
    private int nTaskID;
    private string strTaskType;
    private string strTaskIntro;
    private string strRewardType1;
    private string strVIPRewardType1;
    private string strRewardType2;
    private string strVIPRewardType2;
    private int nRewardID1;
    private int nVIPRewardID1;
    private int nRewardID2;
    private int nVIPRewardID2;
    private int nRewardValue1;
    private int nVIPRewardValue1;
    private int nRewardValue2;
    private int nVIPRewardValue2;
    private int nTargetValue1;
    private int nTargetValue2;
    
    public TaskInfo()
    {
    }
    
    public string ObjectID
    {
        get { return strObjectID; }
        set { strObjectID = value; }
    }
    
    public int TaskID
    {
        get { return nTaskID; }
        set { nTaskID = value; }
    }
    
    public string TaskType
    {
        get { return strTaskType; }
        set { strTaskType = value; }
    }
    
    public string TaskIntro
    {
        get { return strTaskIntro; }
        set { strTaskIntro = value; }
    }
    
    public string RewardType1
    {
        get { return strRewardType1; }
        set { strRewardType1 = value; }
    }
    
    public string VIPRewardType1
    {
        get { return strVIPRewardType1; }
        set { strVIPRewardType1 = value; }
    }
    
    public string RewardType2
    {
        get { return strRewardType2; }
        set { strRewardType2 = value; }
    }
    
    public string VIPRewardType2
    {
        get { return strVIPRewardType2; }
        set { strVIPRewardType2 = value; }
    }
    
    public int RewardID1
    {
        get { return nRewardID1; }
        set { nRewardID1 = value; }
    }
    
    public int VIPRewardID1
    {
        get { return nVIPRewardID1; }
        set { nVIPRewardID1 = value; }
    }
    
    public int RewardID2
    {
        get { return nRewardID2; }
        set { nRewardID2 = value; }
    }
    
    public int VIPRewardID2
    {
        get { return nVIPRewardID2; }
        set { nVIPRewardID2 = value; }
    }
    
    public int RewardValue1
    {
        get { return nRewardValue1; }
        set { nRewardValue1 = value; }
    }
    
    public int VIPRewardValue1
    {
        get { return nVIPRewardValue1; }
        set { nVIPRewardValue1 = value; }
    }
    
    public int RewardValue2
    {
        get { return nRewardValue2; }
        set { nRewardValue2 = value; }
    }
    
    public int VIPRewardValue2
    {
        get { return nVIPRewardValue2; }
        set { nVIPRewardValue2 = value; }
    }
    
    public int TargetValue1
    {
        get { return nTargetValue1; }
        set { nTargetValue1 = value; }
    }
    
    public int TargetValue2
    {
        get { return nTargetValue2; }
        set { nTargetValue2 = value; }
    }
}
