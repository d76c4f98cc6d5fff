/*
 * Confirms releasing one pet for fame. Init stores the pet index, computes fame from the pet's
 * growth band and level, puts it in RoleListScene.instance.Fame and the prompt, and wires the
 * confirm and cancel buttons. Confirm clears the pet's battle flag, refreshes RoleListScene, asks
 * AVOSCloudReq to delete the pet by ObjectID, then closes the popup the way cancel does.
 */
using System;
using UnityEngine;

/// <summary>
/// 放生宠物弹出框
/// </summary>
public class FreePetPopup : MonoBehaviour {

    public static FreePetPopup instance;

    /// <summary>
    /// 内容标签
    /// </summary>
    public UILabel contentLabel;

    /// <summary>
    /// 宠物索引
    /// </summary>
    private int nIndex;

    public int Index
    {
        get { return nIndex; }
        set { nIndex = value; }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(int nIndex)
    {
        // Index is kept so the confirm handler acts on the same pet. The fame value is stored on
        // RoleListScene, not in this popup.
        Index = nIndex;
        MyPetInfo myPetInfo = MyPetInfoManager.getInstance().GetInfo(nIndex);
        RoleListScene.instance.Fame = GetFame(myPetInfo);
        if (null != contentLabel)
        {
            contentLabel.text = "是否放生宠物获得 [b][ff0000]" + RoleListScene.instance.Fame + "[-][/b]\n声望？声望可在商城兑换稀有物品！";
        }
        UIEventListener.Get(transform.FindChild("ConfirmBtSprite").gameObject).onClick = OnConfirmClick;
        UIEventListener.Get(transform.FindChild("CancelBtSprite").gameObject).onClick = OnCancelClick;
    }

    /// <summary>
    /// 放生：删除宠物，回复里加声望、存下不算它的出战数并重读列表
    /// </summary>
    private void OnConfirmClick(GameObject go)
    {
        MyPetInfo myPet = MyPetInfoManager.getInstance().GetInfo(Index);
        // The battle flag is cleared before UpdateMyInfo runs, and the delete request is sent
        // after it.
        myPet.IsBattle = false;
        RoleListScene.instance.UpdateMyInfo();
        AVOSCloudReq.instance.DelRoleInfo(myPet.ObjectID);
        OnCancelClick(go);
    }

    private void OnCancelClick(GameObject go)
    {
        // Clears CurrentUI and destroys this popup; the confirm path ends here too.
        SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
        Destroy(gameObject);
    }

    /// <summary>
    /// 获取声望
    /// </summary>
    /// <param name="myPetInfo"></param>
    /// <returns></returns>
    private int GetFame(MyPetInfo myPetInfo)
    {
        int nFame = 0;

        int nRareLv = 0;

        // One-unit growth bands from 5 to 10 and levels 1 to 3 select the fame. Within a band,
        // level 2 gives 1.5 times and level 3 gives 2.5 times the level 1 value; growth 7.4 at
        // level 2 gives 150. Growth below 5 or from 10 up, or any other level, gives 0.
        float fGro = myPetInfo.Gro;
        int nLevel = myPetInfo.Level;

        // S
        if (fGro >= 5.0f && fGro < 6.0f)
        {
            switch (nLevel)
            {
                case 1:
                    nFame = 2;
                    break;

                case 2:
                    nFame = 3;
                    break;

                case 3:
                    nFame = 5;
                    break;
            }
        }
        // SS
        else if (fGro >= 6.0f && fGro < 7.0f)
        {
            switch (nLevel)
            {
                case 1:
                    nFame = 20;
                    break;

                case 2:
                    nFame = 30;
                    break;

                case 3:
                    nFame = 50;
                    break;
            }
        }
        // SSS
        else if (fGro >= 7.0f && fGro < 8.0f)
        {
            switch (nLevel)
            {
                case 1:
                    nFame = 100;
                    break;

                case 2:
                    nFame = 150;
                    break;

                case 3:
                    nFame = 250;
                    break;
            }
        }
        // SSSS
        else if (fGro >= 8.0f && fGro < 9.0f)
        {
            switch (nLevel)
            {
                case 1:
                    nFame = 500;
                    break;

                case 2:
                    nFame = 750;
                    break;

                case 3:
                    nFame = 1250;
                    break;
            }
        }
        // SSSSS
        else if (fGro >= 9.0f && fGro < 10.0f)
        {
            switch (nLevel)
            {
                case 1:
                    nFame = 2000;
                    break;

                case 2:
                    nFame = 3000;
                    break;

                case 3:
                    nFame = 5000;
                    break;
            }
        }

        return nFame;
    }
}
