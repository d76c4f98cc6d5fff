/*
 * Shows one mail or notice, chosen by tab and index, and marks it read. Init clamps the index into
 * range, fills the title and content labels and, for an unread item, sends the read flag through
 * AVOSCloudReq. A reward mail also grants its reward at that moment. Mail content is
 * comma-separated: a first field containing "推送" marks a plain message in the third field,
 * otherwise the fields are reward type, ID and value.
 */
using UnityEngine;

public class EmailNoticeDetailsPopup : MonoBehaviour 
{
	public static EmailNoticeDetailsPopup instance;

	private int _nIndex;
	public int Index
	{
		get
		{
			return _nIndex;
		}
		set
		{
			_nIndex = value;
		}
	}

	private EmailNoticePopup.TAB _currentTAB;
    public EmailNoticePopup.TAB CurrentTAB
    {
        get
        {
            return _currentTAB;
        }
        set
        {
            _currentTAB = value;
        }
    }

    public UILabel titleLabel;
    public UILabel contentLabel;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    public void Init(EmailNoticePopup.TAB currentTAB, int nIndex) 
	{
		// Out-of-range indexes are clamped, not rejected: -2 becomes 0.
		if (nIndex < 0)
		{
			nIndex = 0;
		}

	    switch (currentTAB)
	    {
	        case EmailNoticePopup.TAB.TAB_EMAIL:
				int nEmailCount = MyEmailInfoManager.GetInstance ().GetCount ();
				// With 3 mails, index 5 becomes 2, the last mail.
				if (nIndex > nEmailCount - 1)
				{
					nIndex = nEmailCount - 1;
				}

                MyEmailInfo emailInfo = MyEmailInfoManager.GetInstance().GetInfo(nIndex);
                if (emailInfo != null)
                {
                    //解析Content字段
                    string[] strArray = emailInfo.Content.Split(',');
					// Content must split into at least three fields in both formats, since field
					// index 2 is read either way.
					string strIsPush = strArray[0];
					if (strIsPush.Contains("推送"))
					{
						string strMsg = strArray[2];

						this.titleLabel.text = emailInfo.Title;
						this.contentLabel.text = strMsg;

						if (emailInfo.IsRead == false)
						{
							emailInfo.IsRead = true;
							AVOSCloudReq.instance.UpdateEmailInfo(emailInfo);
						}
					}
					else
					{
						//获得相应邮件单项信息
						string strRewardType = strArray[0];
						// int.Parse throws on a non-numeric ID or value field.
						int nRewardID = int.Parse(strArray[1]);
						int nRewardValue = int.Parse(strArray[2]);

						string strRewardName = GameInfoManager.getInstance().GetRewardName(strRewardType, nRewardID);
						this.titleLabel.text = emailInfo.Title;
						this.contentLabel.text = "获得奖励：" + strRewardName + "x" + strArray[2];

						// The reward is granted only while the mail is unread, so reopening a read
						// mail shows the same text without granting again.
						if (emailInfo.IsRead == false)
						{
							GameInfoManager.getInstance().GetReward(strRewardType, nRewardID, nRewardValue, 0);

							emailInfo.IsRead = true;
							AVOSCloudReq.instance.UpdateEmailInfo(emailInfo);
						}
					}
                }
                break;

	        case EmailNoticePopup.TAB.TAB_NOTICE:
					int nNoticeCount = MyNoticeInfoManager.GetInstance ().GetCount ();
					if (nIndex > nNoticeCount - 1)
					{
						nIndex = nNoticeCount - 1;
					}

                MyNoticeInfo noticeInfo = MyNoticeInfoManager.GetInstance().GetInfo(nIndex);
                if (noticeInfo != null)
                {
					this.titleLabel.text = noticeInfo.Title;
					this.contentLabel.text = noticeInfo.Content;

					if (noticeInfo.IsRead == false)
					{
						noticeInfo.IsRead = true;
						AVOSCloudReq.instance.UpdateNoticeInfo(noticeInfo);
					}
                }
                break;
	    }

        this.CurrentTAB = currentTAB;
		// Stores the clamped index, not the one passed in.
		this.Index = nIndex;

		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
    }

    /// <summary>
    /// Closes back to the mail and notice list.
    /// </summary>
    private void OnCloseClick(GameObject go)
    {
		// Returns the scene to the mail and notice list rather than clearing the current UI.
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_MAIN_TYPE_EMAIL_NOTICE;
		Release();
		Destroy(gameObject);
    }

    public void Release()
    {
        // Drops the label references before the forced collection; Release itself does not destroy
        // the popup.
        this.titleLabel = null;
        this.contentLabel = null;

		//释放托管堆
		System.GC.Collect();
    }
}
