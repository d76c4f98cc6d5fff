/*
 * Fills a seven-day check-in board and lets the player collect finished days. Init walks every
 * task and keeps those of type "签到任务" whose IDs 95101 to 95107 map to the seven reward containers.
 * For each it writes the task ID into the container, builds the reward text and icon, and sets the
 * container's state with UpdateContainer. Clicking a container reads that ID back in
 * OnRewardClick, grants the reward once, saves the task and redraws the container. "空" marks an
 * empty reward field throughout.
 */
using UnityEngine; 
using System;

/// <summary>
/// 签到弹出框
/// </summary>
public class CheckInPopup : MonoBehaviour
{
	public static CheckInPopup instance;
	/// <summary>
	/// 签到1奖励
	/// </summary>
	public GameObject rewardGo1;
	/// <summary>
	/// 签到2奖励
	/// </summary>
	public GameObject rewardGo2;
	/// <summary>
	/// 签到3奖励
	/// </summary>
	public GameObject rewardGo3;
	/// <summary>
	/// 签到4奖励
	/// </summary>
	public GameObject rewardGo4;
	/// <summary>
	/// 签到5奖励
	/// </summary>
	public GameObject rewardGo5;
	/// <summary>
	/// 签到6奖励
	/// </summary>
	public GameObject rewardGo6;
	/// <summary>
	/// 签到7奖励
	/// </summary>
	public GameObject rewardGo7;
	
	void Awake ()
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
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void Init ()
	{
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		
		// The task count is read again on each pass; tasks of any other type or ID are skipped.
		for (int i = 0; i < TaskInfoManager.getInstance().GetInfoCount(); i++)
		{
			TaskInfo taskInfo = TaskInfoManager.getInstance().GetInfo(i);
			switch (taskInfo.TaskType)
			{
			case "签到任务":
				GameObject containerGo = null;
				switch (taskInfo.TaskID)
				{
				case 95101:
					containerGo = rewardGo1;
					break;
				case 95102:
					containerGo = rewardGo2;
					break;
				case 95103:
					containerGo = rewardGo3;
					break;
				case 95104:
					containerGo = rewardGo4;
					break;
				case 95105:
					containerGo = rewardGo5;
					break;
				case 95106:
					containerGo = rewardGo6;
					break;
				case 95107:
					containerGo = rewardGo7;
					break;
				}
				
				// With no user info no container is filled or made clickable, but the close button
				// below is still wired.
				if (userInfo != null && containerGo != null)
				{
					// The container keeps its task ID in this label; OnRewardClick parses it back,
					// so it must stay a plain integer.
					containerGo.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text = taskInfo.TaskID.ToString();
					UIEventListener.Get(containerGo).onClick = OnRewardClick;
					// An active VIP means a nonzero VipID and days left. For each of the two
					// reward positions, VIP members see the normal reward if one exists, else the
					// VIP one; others see only normal rewards. Example: RewardType1 "空" and
					// VIPRewardType1 "钻石" with value 50 shows "钻石x50" only to a VIP member.
					if (userInfo.VipID != 0 && userInfo.VipLeftDay > 0)
					{
						if (!taskInfo.RewardType1.Equals("空"))
						{
							// Appends to whatever the label already holds; the icon follows the
							// first reward position only.
							containerGo.transform.FindChild("RewardLabel").GetComponent<UILabel>().text
								+= GetRewardName(taskInfo.RewardType1, taskInfo.RewardID1, taskInfo.RewardValue1);
							containerGo.transform.FindChild("RewardSprite").GetComponent<UISprite>().spriteName
								= GetRewardResName(taskInfo.RewardType1, taskInfo.RewardID1);
						}
						else if (!taskInfo.VIPRewardType1.Equals("空"))
						{
							containerGo.transform.FindChild("RewardLabel").GetComponent<UILabel>().text
								+= GetRewardName(taskInfo.VIPRewardType1, taskInfo.VIPRewardID1, taskInfo.VIPRewardValue1);
							containerGo.transform.FindChild("RewardSprite").GetComponent<UISprite>().spriteName
								= GetRewardResName(taskInfo.VIPRewardType1, taskInfo.VIPRewardID1);
						}
						if (!taskInfo.RewardType2.Equals("空"))
							containerGo.transform.FindChild("RewardLabel").GetComponent<UILabel>().text
								+= " + " + GetRewardName(taskInfo.RewardType2, taskInfo.RewardID2, taskInfo.RewardValue2);
						else if (!taskInfo.VIPRewardType2.Equals("空"))
							containerGo.transform.FindChild("RewardLabel").GetComponent<UILabel>().text
								+= " + " + GetRewardName(taskInfo.VIPRewardType2, taskInfo.VIPRewardID2, taskInfo.VIPRewardValue2);
					}
					else
					{
						if (!taskInfo.RewardType1.Equals("空"))
						{
							containerGo.transform.FindChild("RewardLabel").GetComponent<UILabel>().text
								+= GetRewardName(taskInfo.RewardType1, taskInfo.RewardID1, taskInfo.RewardValue1);
							containerGo.transform.FindChild("RewardSprite").GetComponent<UISprite>().spriteName
								= GetRewardResName(taskInfo.RewardType1, taskInfo.RewardID1);
						}
						if (!taskInfo.RewardType2.Equals("空"))
							containerGo.transform.FindChild("RewardLabel").GetComponent<UILabel>().text
								+= " + " + GetRewardName(taskInfo.RewardType2, taskInfo.RewardID2, taskInfo.RewardValue2);
					}
					// 展示VIP文字
					if (!taskInfo.VIPRewardType1.Equals("空") || !taskInfo.VIPRewardType2.Equals("空"))
						containerGo.transform.FindChild("VipTxtSprite").gameObject.SetActive(true);
					// Sizes the icon from a width of 60.
					GameInfoManager.getInstance().SetUiWidgetSize(containerGo.transform.FindChild("RewardSprite").GetComponent<UISprite>(),
					                           					  UIWidget.AspectRatioSource.BasedOnWidth, 60, 0);
					UpdateContainer(containerGo, taskInfo);
				}
				break;
			}
		}
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
	}
	
	/// <summary>
	/// 领取一天的签到奖励：只有已完成且未领取的一天可领
	/// </summary>
	private void OnRewardClick(GameObject go)
	{
		int nTaskID = int.Parse(go.transform.FindChild("TaskIDLabel").GetComponent<UILabel>().text);
		MyTaskInfo myTaskInfo = MyTaskInfoManager.getInstance().GetInfoByID(nTaskID);
		// Unknown, unfinished or already collected days do nothing, so repeated clicks grant a
		// day's reward only once.
		if (myTaskInfo == null || !myTaskInfo.IsFinished || myTaskInfo.IsGet)
		{
			return;
		}
		TaskInfo taskInfo = TaskInfoManager.getInstance().GetInfoByID(nTaskID);
		GameInfoManager.getInstance().GetTaskReward(taskInfo);
		// Set after the reward is granted and saved with the task record; the container is then
		// redrawn from that record.
		myTaskInfo.IsGet = true;
		AVOSCloudReq.instance.UpdateTaskInfo(myTaskInfo);
		UpdateContainer(go, taskInfo);
	}
	
	/// <summary>
	/// 关闭
	/// </summary>
	private void OnCloseClick(GameObject go)
	{
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
		// Release forces a garbage collection before the popup object is destroyed.
		Release();
		Destroy(gameObject);
	}
	
	/// <summary>
	/// 释放
	/// </summary>
	public void Release()
	{
		GC.Collect();
	}
	
	/// <summary>
	/// 获得奖励名称
	/// </summary>
	/// <returns>
	/// The reward name.
	/// </returns>
	/// <param name='strRewardType'>
	/// String reward type.
	/// </param>
	/// <param name='nRewardID'>
	/// N reward I.
	/// </param>
	/// <param name='nRewardValue'>
	/// N reward value.
	/// </param>
	private string GetRewardName(string strRewardType, int nRewardID, int nRewardValue)
	{
		// Types not listed, including "声望" and "宠物", return "None". Example: "金币" with value 100
		// gives "金币x100"; "道具" gives the shop prop's name, then "x" and the value.
		string strName = "None";
		switch (strRewardType)
		{
		case "金币":
			strName = "金币x" + nRewardValue;
			break;
		case "钻石":
			strName = "钻石x" + nRewardValue;
			break;
		case "探索点":
			strName = "探索点x" + nRewardValue;
			break;
		case "标记上限":
			strName = "标记上限x" + nRewardValue;
			break;
		case "道具":
			ShopPropInfo shopPropInfo1 = ShopPropInfoManager.getInstance().GetInfoByID(nRewardID);
			strName = shopPropInfo1.Name + "x" + nRewardValue;
			break;
		case "宠物":
			break;
		case "元素石包":
			strName = "元素石包x" + nRewardValue;
			break;
		}
		return strName;
	}
	
	/// <summary>
	/// 获得奖励名称
	/// </summary>
	/// <returns>
	/// The reward name.
	/// </returns>
	/// <param name='strRewardType'>
	/// String reward type.
	/// </param>
	/// <param name='nRewardID'>
	/// N reward I.
	/// </param>
	private string GetRewardResName(string strRewardType, int nRewardID)
	{
		// Returns a sprite name: fixed icons for the currencies and points, the shop prop's name
		// for "道具"; "宠物" and unknown types give "None".
		string strName = "None";
		switch (strRewardType)
		{
		case "金币":
			strName = "icon_coin";
			break;
		case "钻石":
			strName = "icon_diamond";
			break;
		case "声望":
			strName = "icon_fame";
			break;
		case "探索点":
			strName = "指南针";
			break;
		case "标记上限":
			strName = "精灵雷达";
			break;
		case "道具":
			ShopPropInfo shopPropInfo1 = ShopPropInfoManager.getInstance().GetInfoByID(nRewardID);
			strName = shopPropInfo1.Name;
			break;
		case "宠物":
			break;
		case "元素石包":
			// The element stone pack uses shop prop 50501's name as its icon.
			ShopPropInfo shopPropInfo2 = ShopPropInfoManager.getInstance().GetInfoByID(50501);
			strName = shopPropInfo2.Name;
			break;
		}
		return strName;
	}
	
	/// <summary>
	/// 更新容器
	/// </summary>
	/// <returns>
	/// The container.
	/// </returns>
	/// <param name='containerGo'>
	/// Container go.
	/// </param>
	/// <param name='taskInfo'>
	/// Task info.
	/// </param>
	public GameObject UpdateContainer(GameObject containerGo, TaskInfo taskInfo)
	{
		// No record, or a day not yet finished, hides both sprites; finished but not collected
		// shows only PropFgSprite2; collected shows both.
		MyTaskInfo myTaskInfo = MyTaskInfoManager.getInstance().GetInfoByID(taskInfo.TaskID);
		if (myTaskInfo == null)
		{
			containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(false);
			containerGo.transform.FindChild("PropFgSprite2").gameObject.SetActive(false);
		}
		else
		{
			if (!myTaskInfo.IsGet)
			{
				containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(false);
				if (!myTaskInfo.IsFinished)
				{
					containerGo.transform.FindChild("PropFgSprite2").gameObject.SetActive(false);
				}
				else if (myTaskInfo.IsFinished)
				{
					containerGo.transform.FindChild("PropFgSprite2").gameObject.SetActive(true);
				}
			}
			else if (myTaskInfo.IsGet)
			{
				containerGo.transform.FindChild("IsGetSprite").gameObject.SetActive(true);
				containerGo.transform.FindChild("PropFgSprite2").gameObject.SetActive(true);
			}
		}
		// Returns the same container it was given.
		return containerGo;
	}
}
