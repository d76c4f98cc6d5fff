/*
 * Holds the data for one step of a guide as settable properties, each backed by a private field
 * with no checks or conversion. Nothing here fills or reads the values; callers set them after
 * construction, and until then strings are null and numbers 0. The step's location is kept twice,
 * as the SceneName and PopupName strings and as the Scene and Popup values, and nothing in this
 * class keeps either pair in agreement.
 */
using System;

/// <summary>
/// 新手邀請和課程的引導訊息
/// 記錄當下的引導資訊
/// </summary>
public class GuideInfo
{
    #region 變數宣告
    private int nGuideID;
    private int nStepID;
    private string sceneName;
    private string popupName;
    private string tip;
    private float fDelay;
    private string strHightLight;
    private string strClick;
    private string strContent;
    private SceneManager.Scene scene;
    private SceneManager.UI popup;
    private GuideScene.Type type;
    private string strButton;
    private int nContentY;
    #endregion

    #region 建構子
    /// <summary>
    /// Runs Init, which is empty, so a new instance keeps the default field values until a caller
    /// assigns them.
    /// </summary>
    public GuideInfo()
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
    #region GuideID
    public int GuideID
    {
        get { return this.nGuideID; }
        set { this.nGuideID = value; }
    }
    #endregion

    #region StepID
    public int StepID
    {
        get { return this.nStepID; }
        set { this.nStepID = value; }
    }
    #endregion

    #region SceneName
    public string SceneName
    {
        get { return this.sceneName; }
        set { this.sceneName = value; }
    }
    #endregion

    #region PopupName
    public string PopupName
    {
        get { return this.popupName; }
        set { this.popupName = value; }
    }
    #endregion

    #region Tip
    public string Tip
    {
        get { return this.tip; }
        set { this.tip = value; }
    }
    #endregion

    #region Delay
    /// <summary>
    /// Stored exactly as given, so a zero or negative Delay is kept as is; no unit or lower bound
    /// is enforced here.
    /// </summary>
    public float Delay
    {
        get { return this.fDelay; }
        set { this.fDelay = value; }
    }
    #endregion

    #region HightLight
    public string HightLight
    {
        get { return this.strHightLight; }
        set { this.strHightLight = value; }
    }
    #endregion

    #region Click
    public string Click
    {
        get { return this.strClick; }
        set { this.strClick = value; }
    }
    #endregion

    #region Content
    public string Content
    {
        get { return this.strContent; }
        set { this.strContent = value; }
    }
    #endregion

    #region Scene
    public SceneManager.Scene Scene
    {
        get { return this.scene; }
        set { this.scene = value; }
    }
    #endregion

    #region Popup
    public SceneManager.UI Popup
    {
        get { return this.popup; }
        set { this.popup = value; }
    }
    #endregion

    #region Type
    public GuideScene.Type Type
    {
        get { return this.type; }
        set { this.type = value; }
    }
    #endregion

    #region Button
    public string Button
    {
        get { return this.strButton; }
        set { this.strButton = value; }
    }
    #endregion

    #region ContentY
    /// <summary>
    /// Kept apart from Content; nothing here links the two, so setting one leaves the other
    /// unchanged.
    /// </summary>
    public int ContentY
    {
        get { return this.nContentY; }
        set { this.nContentY = value; }
    }
    #endregion
    #endregion
}
