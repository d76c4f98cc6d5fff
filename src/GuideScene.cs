/*
 * Runs a tutorial overlay. Init sets up one of four layouts using a dark mask, a mask cut-out, a
 * pointer hand and an optional caption, and it can place a clickable copy of a target button above
 * the mask. A click on that copy or on the full-screen mask starts CloseGuidePopup, which calls
 * ContinueNextGuide. ContinueNextGuide moves the user's GuideID and StepID to the next entry in
 * GuideInfoManager's list, saves them through AVOSCloudReq, destroys the popup object and restores
 * the previous UI. UpdateGuide advances in the same way, but only for a fixed set of step IDs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuideScene : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static GuideScene Instance;

    public enum Type
    {
        TYPE_NULL_FULLSCREEN = 0,
        TYPE_BUTTON_BUTTON = 1,
        TYPE_BUTTON_FULLSCREEN = 2,
        TYPE_FULLSCREEN_NULL = 3,
    }

    /// <summary>
    /// Stored only for TYPE_BUTTON_BUTTON, so the forwarded callback receives the real button
    /// rather than the copy.
    /// </summary>
    private GameObject _highLightObj;
    public GameObject MaskBgObj;
    public GameObject MaskParentObj;
    public GameObject MaskObj;
    public GameObject HandAnimGo;

    public UISprite ContentBgSprite;
    public UILabel ContentLabel;

    /// <summary>
    /// The original button's onClick, read at Init and invoked after the copy is clicked.
    /// </summary>
    UIEventListener.VoidDelegate _callback;

    void Awake()
    {
        Instance = this;
    }

    public void Init(Type type, GameObject highLightObj, string strContent, float fContentY, float fExtraSize)
    {
        // strContent must not be null, because Equals is called on it. The sentinel value hides
        // both the caption and its background.
        if (!strContent.Equals("无"))
        {
            ContentLabel.text = strContent;
            // Only the caption's Y changes; X and Z keep their scene values.
            ContentBgSprite.transform.localPosition = new Vector3(ContentBgSprite.transform.localPosition.x, fContentY, ContentBgSprite.transform.localPosition.z);
        }
        else
        {
            ContentBgSprite.gameObject.SetActive(false);
            ContentLabel.gameObject.SetActive(false);
        }

        switch (type)
        {
            // A full-screen click with no cut-out and no hand; any click on the mask advances the
            // guide.
            case Type.TYPE_NULL_FULLSCREEN:
                {
                    MaskParentObj.SetActive(true);
                    MaskParentObj.GetComponent<BoxCollider>().enabled = true;
                    UIButton bgBtn = MaskParentObj.GetComponent<UIButton>();
                    UIEventListener.Get(bgBtn.gameObject).onClick = OnFullScreenBtnClick;

                    MaskBgObj.SetActive(true);
                    MaskObj.SetActive(false);
                    HandAnimGo.SetActive(false);
                }
                break;
            case Type.TYPE_BUTTON_BUTTON:
                {
                    _highLightObj = highLightObj;

                    // The copy is first given the original's local transform under the original
                    // parent. Assigning transform.parent keeps the world pose, so after
                    // reparenting to MaskParentObj the copy sits exactly over the original on
                    // screen.
                    GameObject copyStartBtnObj = Instantiate(highLightObj) as GameObject;
                    if (copyStartBtnObj != null)
                    {
                        copyStartBtnObj.name = highLightObj.name;
                        copyStartBtnObj.transform.parent = highLightObj.transform.parent;
                        copyStartBtnObj.transform.localPosition = highLightObj.transform.localPosition;
                        copyStartBtnObj.transform.localRotation = highLightObj.transform.localRotation;
                        copyStartBtnObj.transform.localScale = highLightObj.transform.localScale;
                        copyStartBtnObj.transform.parent = MaskParentObj.transform;
                        // Gives the copy the same depth as the mask parent widget.
                        copyStartBtnObj.GetComponent<UIWidget>().depth = MaskParentObj.GetComponent<UIWidget>().depth;

                        MaskObj.transform.localPosition = copyStartBtnObj.transform.localPosition;
                        // The cut-out is the widget's size plus fExtraSize on each axis. For
                        // example, a 200x80 widget with fExtraSize 20 gives a scale of (220, 100,
                        // 1).
                        MaskObj.transform.localScale = new Vector3(copyStartBtnObj.GetComponent<UIWidget>().localSize.x + fExtraSize,
                            copyStartBtnObj.GetComponent<UIWidget>().localSize.y + fExtraSize, 1);

                        // Places the hand 20 units right of and 20 units below the cut-out centre,
                        // in MaskParentObj's local space.
                        HandAnimGo.transform.localPosition = MaskObj.transform.localPosition + new Vector3(20, -20, 0);

                        UIButton copyBtn = copyStartBtnObj.GetComponent<UIButton>();
                        // The copy is clickable even if the original button was disabled.
                        copyBtn.GetComponent<UIButton>().isEnabled = true;
                        UIButton originalBtn = highLightObj.GetComponent<UIButton>();
                        // The original's handler is captured before the copy's onClick is
                        // replaced, so it is the only route to the original behaviour.
                        _callback = UIEventListener.Get(originalBtn.gameObject).onClick;
                        UIEventListener.Get(copyBtn.gameObject).onClick = OnCopyBtnClick;
                    }

                    MaskParentObj.SetActive(true);
                    // With the mask collider off, the copy receives the click instead of the
                    // full-screen mask.
                    MaskParentObj.GetComponent<BoxCollider>().enabled = false;

                    MaskBgObj.SetActive(true);
                    MaskObj.SetActive(true);
                    HandAnimGo.SetActive(true);

                    // Throws if ContentBgSprite has no child named "Label".
                    ContentBgSprite.transform.FindChild("Label").gameObject.SetActive(false);
                }
                break;
            case Type.TYPE_BUTTON_FULLSCREEN:
                {
                    // Shows the copied button inside the cut-out, but no callback is stored. Only
                    // a click on the full-screen mask advances the guide, and the original
                    // button's action is not run.
                    GameObject copyStartBtnObj = Instantiate(highLightObj) as GameObject;
                    if (copyStartBtnObj != null)
                    {
                        copyStartBtnObj.name = highLightObj.name;
                        copyStartBtnObj.transform.parent = highLightObj.transform.parent;
                        copyStartBtnObj.transform.localPosition = highLightObj.transform.localPosition;
                        copyStartBtnObj.transform.localRotation = highLightObj.transform.localRotation;
                        copyStartBtnObj.transform.localScale = highLightObj.transform.localScale;
                        copyStartBtnObj.transform.parent = MaskParentObj.transform;
                        copyStartBtnObj.GetComponent<UIWidget>().depth = MaskParentObj.GetComponent<UIWidget>().depth;

                        MaskObj.transform.localPosition = copyStartBtnObj.transform.localPosition;
                        MaskObj.transform.localScale = new Vector3(copyStartBtnObj.GetComponent<UIWidget>().localSize.x + fExtraSize,
                            copyStartBtnObj.GetComponent<UIWidget>().localSize.y + fExtraSize, 1);
                    }

                    MaskParentObj.SetActive(true);
                    MaskParentObj.GetComponent<BoxCollider>().enabled = true;
                    UIButton bgBtn = MaskParentObj.GetComponent<UIButton>();
                    UIEventListener.Get(bgBtn.gameObject).onClick = OnFullScreenBtnClick;

                    MaskBgObj.SetActive(true);
                    MaskObj.SetActive(true);
                    HandAnimGo.SetActive(false);
                }
                break;
            // Activates the mask parent with its collider off and its background hidden, so this
            // script adds no click target.
            case Type.TYPE_FULLSCREEN_NULL:
                {
                    MaskParentObj.SetActive(true);
                    MaskParentObj.GetComponent<BoxCollider>().enabled = false;

                    MaskBgObj.SetActive(false);
                    MaskObj.SetActive(false);
                    HandAnimGo.SetActive(false);
                }
                break;
        }
    }

    public void OnCopyBtnClick(GameObject go)
    {
        // The coroutine body runs up to its first yield at once. ContinueNextGuide therefore
        // updates the saved step and destroys the popup before _callback runs.
        StartCoroutine(CloseGuidePopup());
        if (_callback != null)
        {
            _callback(_highLightObj);
        }
    }

    public void OnFullScreenBtnClick(GameObject go)
    {
        StartCoroutine(CloseGuidePopup());
    }

    public IEnumerator CloseGuidePopup()
    {
        ContinueNextGuide();
        // Nothing runs after this wait, so it does not delay anything.
        yield return new WaitForSeconds(1);
    }

    public void UpdateGuide()
    {
        UserInfo info = UserInfoManager.getInstance().GetInfo();
        if (info != null)
        {
            bool isShowGuideStep = false;
            // Only these step IDs cause an automatic advance; any other step leaves the guide
            // where it is.
            switch (info.StepID)
            {
                case 203011:
                case 303020:
                case 403024:
                case 601016:
                case 704072:
                    isShowGuideStep = true;
                    break;
            }

            if (isShowGuideStep)
            {
                ContinueNextGuide();
            }
        }
    }

    public void ContinueNextGuide()
    {
        UserInfo info = UserInfoManager.getInstance().GetInfo();
        if (info != null)
        {
            int currentGuideIndex = -1;
            // The out parameter returns the list index of the current step.
            GuideInfo currentGuideInfo = GuideInfoManager.getInstance().GetInfoByStepID(info.GuideID, info.StepID, out currentGuideIndex);

            currentGuideIndex += 1;

            // If this step equals the last one the manager recorded, the index moves two entries.
            // For example, found at index 4 gives 6 instead of 5. Otherwise the step is recorded
            // and the index moves one entry.
            if (currentGuideInfo.GuideID == GuideInfoManager.getInstance().currentGuideID && currentGuideInfo.StepID == GuideInfoManager.getInstance().currentStepID)
            {
                currentGuideIndex += 1;//由于某种原因导致步骤引导跳过或快进
            }
            else
            {
                GuideInfoManager.getInstance().currentGuideID = currentGuideInfo.GuideID;
                GuideInfoManager.getInstance().currentStepID = currentGuideInfo.StepID;
            }
            
            // Past the end of the list, -1/-1 marks the guide as finished.
            if (currentGuideIndex >= 0 && currentGuideIndex < GuideInfoManager.getInstance().GetInfoCount())
            {
                GuideInfo nextGuideInfo = GuideInfoManager.getInstance().GetInfo(currentGuideIndex);
                info.GuideID = nextGuideInfo.GuideID;
                info.StepID = nextGuideInfo.StepID;
            }
            else
            {
                info.GuideID = -1;
                info.StepID = -1;
                if (GameManager.IsDebug) Debug.Log("完成新手引导");
            }

            AVOSCloudReq.instance.UpdateUserInfo(info, false);

            // Removes the popup by its hierarchy path. Destroy takes effect at the end of the
            // frame.
            GameObject maskObj = GameObject.Find("UI Root/GuidePopup");
            GameObject.Destroy(maskObj);
            SceneManager.instance.CurrentUI = SceneManager.instance.LastUI;

            // The continue flag is set only while a valid next step remains.
            if (info.GuideID >= 0 && info.StepID >= 0)
            {
                GameInfoManager.getInstance().GetInfo().IsContinueGuide = true;
            }
        }
    }
}
