/*
 * Shows a popup with two tabbed lists, one for emails and one for notices, built from the email
 * and notice info managers. Init clears the new-message flag, fills both grids with one item
 * prefab per record, selects the email tab and wires the click handlers. Each frame Update
 * re-renders the titles of read records in the visible tab, so a record marked read while the
 * popup is open shows as read. Clicking an item opens the details popup with the current tab and
 * the item's index.
 */
using UnityEngine;

public class EmailNoticePopup : MonoBehaviour {

	/// <summary>
	/// Set in Awake; other classes reach the live popup through this static reference, which points
	/// at whichever instance awoke last.
	/// </summary>
	public static EmailNoticePopup instance;

	public enum TAB
	{
		TAB_NULL,
		TAB_EMAIL,
		TAB_NOTICE
	}
  
    /// <summary>
    /// Starts as TAB_NULL, the enum's default, until Init calls SwitchTab; while it is TAB_NULL,
    /// UpdateList refreshes nothing.
    /// </summary>
    private TAB currentTAB;

    public TAB CurrentTAB {
        get
        {
            return currentTAB;
        }
        set
        {
            currentTAB = value;
        }
    }
	
	public GameObject scrollViewGo;
	public GameObject emailGridGo;
	public GameObject noticeGridGo;
	public GameObject emailTabBgGo;
	public GameObject noticeTabBgGo;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start () 
	{
	
	}

	void Update () 
	{
		UpdateList();
	}

    public void UpdateList() {
        switch (CurrentTAB)
        {
		    case TAB.TAB_EMAIL:
			    UpdateEmail();
			    break;
		    case TAB.TAB_NOTICE:
			    UpdateNotice();
			    break;
		    default:
			    break;
		}
    }

    /*********** init release ***********/

	public void Init()
	{
		// The grids are filled before SwitchTab because SwitchTab only shows and repositions grids
		// whose items must already exist.
		GameInfoManager.getInstance().GetInfo().IsGetNewMsg = false;
		
		InitEmail();
		InitNotice();
      
        SwitchTab(TAB.TAB_EMAIL);

		UIEventListener.Get(emailTabBgGo).onClick = OnTabClick;
		UIEventListener.Get(noticeTabBgGo).onClick = OnTabClick;
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
	}

	// 切换页签按钮
	void OnTabClick(GameObject go)
	{
		// Any sender other than the email tab background selects the notice tab.
		SwitchTab(go == emailTabBgGo ? TAB.TAB_EMAIL : TAB.TAB_NOTICE);
	}

	// 打开当前页签的一项
	void OnItemClick(GameObject go)
	{
		// Clicks are ignored unless the recorded current UI is the email/notice list, so nothing
		// opens while another UI is recorded as current.
		if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_MAIN_TYPE_EMAIL_NOTICE)
		{
			MainScene.instance.PopupPanel("EmailNoticeDetailsPopupPanel", SceneManager.UI.UI_MAIN_TYPE_EMAIL_NOTICE_DETAILS);
			// The record index comes back out of the item's IndexLabel text, which InitEmail or
			// InitNotice wrote as the loop index.
			EmailNoticeDetailsPopup.instance.Init(CurrentTAB, int.Parse(go.transform.FindChild("IndexLabel").GetComponent<UILabel>().text));
		}
	}

	// 关闭
	void OnCloseClick(GameObject go)
	{
		// The current UI is reset before the popup is destroyed, so the scene no longer treats the
		// list as open.
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
		Release();
		Destroy(gameObject);
	}
	
	public void Release()
	{
		System.GC.Collect();
	}
	
	public void InitEmail()
	{
		int nEmailInfoCount = MyEmailInfoManager.GetInstance().GetCount();
		for (int i = 0; i < nEmailInfoCount; i++)
		{
			MyEmailInfo info = MyEmailInfoManager.GetInstance().GetInfo (i);
			if (info != null)
			{
				// Null records are skipped, but the loop index still names the item and fills
				// IndexLabel; if record 2 is null, the item for record 3 keeps index 3 and opens
				// record 3.
				GameObject emailItemContainerGo = Instantiate(Resources.Load("Prefabs/EmailNoticeItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
				if (null != emailItemContainerGo)
				{
					emailItemContainerGo.name = "EmailItemContainer" + i;
					emailItemContainerGo.transform.parent = emailGridGo.transform;
					emailItemContainerGo.transform.localScale = new Vector3(1, 1, 1);
					emailItemContainerGo.transform.localPosition = new Vector3(0, 0, 0);
					
					emailItemContainerGo.transform.FindChild ("TypeLabel").GetComponent<UILabel>().text = "邮件";
					emailItemContainerGo.transform.FindChild ("IndexLabel").GetComponent<UILabel>().text = i.ToString();
					emailItemContainerGo.transform.FindChild ("IconSprite").GetComponent<UISprite>().spriteName = "icon_email";
					// Unread titles use NGUI colour markup, where [ff0000] starts red text and [-]
					// ends it.
					emailItemContainerGo.transform.FindChild ("TitleLabel").GetComponent<UILabel>().text = info.Title + (info.IsRead ? "（已读）" : "[ff0000]（未读）[-]");
					
					emailGridGo.GetComponent<UIGrid>().AddChild(emailItemContainerGo.transform);
					// Every item shares one handler, which tells records apart only by IndexLabel.
					UIEventListener.Get(emailItemContainerGo).onClick = OnItemClick;
				}
			}
		}
	}
	
	public void InitNotice()
	{
		int nNoticeInfoCount = MyNoticeInfoManager.GetInstance().GetCount();
		for (int i = 0; i < nNoticeInfoCount; i++)
		{
			MyNoticeInfo info = MyNoticeInfoManager.GetInstance().GetInfo (i);
			if (info != null)
			{
				GameObject noticeItemContainerGo = Instantiate(Resources.Load("Prefabs/EmailNoticeItemContainer3"), Vector3.zero, Quaternion.identity) as GameObject;
				if (null != noticeItemContainerGo)
				{
					noticeItemContainerGo.name = "NoticeItemContainer" + i;
					noticeItemContainerGo.transform.parent = noticeGridGo.transform;
					noticeItemContainerGo.transform.localScale = new Vector3(1, 1, 1);
					noticeItemContainerGo.transform.localPosition = new Vector3(0, 0, 0);
					
					noticeItemContainerGo.transform.FindChild ("TypeLabel").GetComponent<UILabel>().text = "公告";
					noticeItemContainerGo.transform.FindChild ("IndexLabel").GetComponent<UILabel>().text = i.ToString();
					noticeItemContainerGo.transform.FindChild ("IconSprite").GetComponent<UISprite>().spriteName = "icon_notice";
					noticeItemContainerGo.transform.FindChild ("TitleLabel").GetComponent<UILabel>().text = info.Title + (info.IsRead ? "（已读）" : "[ff0000]（未读）[-]");
					
					noticeGridGo.GetComponent<UIGrid>().AddChild(noticeItemContainerGo.transform);
					UIEventListener.Get(noticeItemContainerGo).onClick = OnItemClick;
				}
			}
		}
	}
	
	void ReleaseEmail()
	{
		// Takes every item out of the grid, destroys it, then clears the email manager's records.
		int emailItemContainerCount = emailGridGo.transform.childCount;
		for (int i = 0; i < emailItemContainerCount; i++)
		{
			GameObject emailItemContainerGo = emailGridGo.transform.GetChild (i).gameObject;
			emailGridGo.GetComponent<UIGrid>().RemoveChild(emailItemContainerGo.transform);
			Destroy(emailItemContainerGo);
		}
      
		MyEmailInfoManager.GetInstance().DelInfo();
	}
	
	void ReleaseNotice()
	{
		// Does for notices what ReleaseEmail does for emails.
		int noticeItemContainerCount = noticeGridGo.transform.childCount;
		for (int i = 0; i < noticeItemContainerCount; i++)
		{
			GameObject noticeItemContainerGo = noticeGridGo.transform.GetChild (i).gameObject;
			noticeGridGo.GetComponent<UIGrid>().RemoveChild(noticeItemContainerGo.transform);
			Destroy(noticeItemContainerGo);
		}
		
		MyNoticeInfoManager.GetInstance().DelInfo();
	}

    /*********** update ***********/

	void UpdateEmail()
	{
		// Relies on grid child i showing record i. Only read records are rewritten, without the
		// red markup; unread items keep the text Init gave them.
		int emailItemContainerCount = emailGridGo.transform.childCount;
		for (int i = 0; i < emailItemContainerCount; i++)
		{
			MyEmailInfo info = MyEmailInfoManager.GetInstance().GetInfo (i);
			if (info != null)
			{
				if (info.IsRead)
				{
					GameObject emailItemContainerGo = emailGridGo.transform.GetChild (i).gameObject;
					if (null != emailItemContainerGo)
					{
						emailItemContainerGo.transform.FindChild ("TitleLabel").GetComponent<UILabel>().text = info.Title + (info.IsRead ? "（已读）" : "（未读）");
					}
				}
			}
		}
	}
	
	void UpdateNotice()
	{
		int noticeItemContainerCount = noticeGridGo.transform.childCount;
		for (int i = 0; i < noticeItemContainerCount; i++)
		{
			// Does for notices what UpdateEmail does for emails.
			MyNoticeInfo info = MyNoticeInfoManager.GetInstance().GetInfo (i);
			if (info != null)
			{
				if (info.IsRead)
				{
					GameObject noticeItemContainerGo = noticeGridGo.transform.GetChild (i).gameObject;
					if (null != noticeItemContainerGo)
					{
						noticeItemContainerGo.transform.FindChild ("TitleLabel").GetComponent<UILabel>().text = info.Title + (info.IsRead ? "（已读）" : "（未读）");
					}
				}
			}
		}
	}

	public void SwitchTab(TAB currentTAB)
	{
		// Hiding both grids and resetting both tab sprites first leaves exactly one tab selected.
		// With TAB_NULL, both stay hidden.
		SetUnActive();

        CurrentTAB = currentTAB;
        switch (CurrentTAB)
        {
		    case TAB.TAB_EMAIL:
			    // Asks the UIGrid to lay out its children again, since the grid was built or
			    // changed while inactive.
			    emailGridGo.GetComponent<UIGrid>().repositionNow = true;
			    emailGridGo.SetActive(true);
			    emailTabBgGo.GetComponent<UISprite>().spriteName = "bt_email_notice_popup_tab_selected";
			    emailTabBgGo.GetComponent<UIButton>().normalSprite = "bt_email_notice_popup_tab_selected";
			    break;
		    case TAB.TAB_NOTICE:
			    noticeGridGo.GetComponent<UIGrid>().repositionNow = true;
			    noticeGridGo.SetActive(true);
			    noticeTabBgGo.GetComponent<UISprite>().spriteName = "bt_email_notice_popup_tab_selected";
			    noticeTabBgGo.GetComponent<UIButton>().normalSprite = "bt_email_notice_popup_tab_selected";
			    break;
		}
		
		// Moves the scroll bar back to the top, so each tab opens at its first item.
		scrollViewGo.GetComponent<UIScrollView>().verticalScrollBar.value = 0;
    }
	
	void SetUnActive()
	{
		emailGridGo.SetActive(false);
		emailTabBgGo.GetComponent<UISprite>().spriteName = "bt_email_notice_popup_tab_unselected";
		emailTabBgGo.GetComponent<UIButton>().normalSprite = "bt_email_notice_popup_tab_unselected";
		
		noticeGridGo.SetActive(false);
		noticeTabBgGo.GetComponent<UISprite>().spriteName = "bt_email_notice_popup_tab_unselected";
		noticeTabBgGo.GetComponent<UIButton>().normalSprite = "bt_email_notice_popup_tab_unselected";
	}
}
