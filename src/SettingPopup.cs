/*
 * Runs the settings popup. It mirrors UserInfo (sound, effect, five notice toggles and the account
 * line) and the name of the hero at index 0. Each change is written back through
 * AVOSCloudReq.UpdateUserInfo and the view is then redrawn. Awake wires every handler, and Init
 * fills the view. Each toggle has its own parameterless handler, which forwards its number to
 * OnValueChange.
 */
using UnityEngine;

public class SettingPopup : MonoBehaviour {
	public static SettingPopup instance;

    public UILabel accountLabel;
    public UIInput nameInput;
    public UISprite soundIsOpenSprite;
    public UISprite effectIsOpenSprite;
    public UIToggle isWarnToggle1;
    public UIToggle isWarnToggle2;
    public UIToggle isWarnToggle3;
    public UIToggle isWarnToggle4;
    public UIToggle isWarnToggle5;
    
	// 引导点击音乐开关
	public GameObject guide1067;
	// 引导点击音效开关
	public GameObject guide1068;
	
	/// <summary>
	/// Dereferences all the toggles and both guide objects, so they must be assigned in the
	/// inspector before the popup wakes.
	/// </summary>
	void Awake() {
        instance = this;
        EventDelegate.Add(isWarnToggle1.onChange, OnValueChange1);
        EventDelegate.Add(isWarnToggle2.onChange, OnValueChange2);
        EventDelegate.Add(isWarnToggle3.onChange, OnValueChange3);
        EventDelegate.Add(isWarnToggle4.onChange, OnValueChange4);
        EventDelegate.Add(isWarnToggle5.onChange, OnValueChange5);
        UIEventListener.Get(guide1067).onClick = OnSoundClick;
        UIEventListener.Get(guide1068).onClick = OnEffectClick;
        UIEventListener.Get(transform.FindChild("RenameBtSprite").gameObject).onClick = OnRenameClick;
        UIEventListener.Get(transform.FindChild("ChangeAccountBtSprite").gameObject).onClick = OnChangeAccountClick;
        UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
	}
	
	public void Init() {
		UpdateMyHeroInfo();
		UpdateUserInfo();
	}
	
	public void UpdateUserInfo() {
		UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
		if (userInfo != null) {
			// The sprite names are inverted relative to the flag: when sound is open, the
			// ..._close sprite is shown.
			if (userInfo.IsSoundOpen) {
	            soundIsOpenSprite.GetComponent<UISprite>().spriteName = "txt_setting_popup_sound_close";
	        } else {
	            soundIsOpenSprite.GetComponent<UISprite>().spriteName = "txt_setting_popup_sound_open";
	        }
			
			if (userInfo.IsEffectOpen) {
	            effectIsOpenSprite.GetComponent<UISprite>().spriteName = "txt_setting_popup_effect_close";
	        } else {
	            effectIsOpenSprite.GetComponent<UISprite>().spriteName = "txt_setting_popup_effect_open";
	        }

            isWarnToggle1.value = userInfo.IsWarn1;
            isWarnToggle2.value = userInfo.IsWarn2;
            isWarnToggle3.value = userInfo.IsWarn3;
            isWarnToggle4.value = userInfo.IsWarn4;
            isWarnToggle5.value = userInfo.IsWarn5;

            // If neither user is set, the account label keeps its previous text.
            if (AVOSCloud.AVUser.CurrentUser != null) {
                accountLabel.text = "ID：" + AVOSCloud.AVUser.CurrentUser.Username + "【" + userInfo.ServerID + "区】";
            } else if (AVOSCloudReq.instance.currentUser != null) {
                accountLabel.text = "ID：" + AVOSCloudReq.instance.currentUser.Username + "【" + userInfo.ServerID + "区】";
            }
		}
	}
	
	public void UpdateMyHeroInfo() {
		// Only the hero at index 0 is read, and the name field is left as it was when there is
		// none.
		MyHeroInfo myHeroInfo = MyHeroInfoManager.getInstance().GetInfo(0);
		if (myHeroInfo != null) {
			nameInput.value = myHeroInfo.Name;
		}
	}

    // 消息通知开关值改变消息(n = 值改变的toggle索引)
    public void OnValueChange(int n) {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        if (userInfo != null) {
            // Numbers outside 1 to 5 change no flag, but the unchanged info is still sent.
            switch (n) {
                case 1:
                userInfo.IsWarn1 = isWarnToggle1.value;
                break;
                case 2:
                userInfo.IsWarn2 = isWarnToggle2.value;
                break;
                case 3:
                userInfo.IsWarn3 = isWarnToggle3.value;
                break;
                case 4:
                userInfo.IsWarn4 = isWarnToggle4.value;
                break;
                case 5:
                userInfo.IsWarn5 = isWarnToggle5.value;
                break;
            }
            
            AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
            // Redraws from the stored UserInfo, so the toggles reflect what was saved.
            UpdateUserInfo();
        }
    }

    public void OnValueChange1() {
        OnValueChange(1);
    }
    
    public void OnValueChange2() {
        OnValueChange(2);
    }
    
    public void OnValueChange3() {
        OnValueChange(3);
    }
    
    public void OnValueChange4() {
        OnValueChange(4);
    }
    
    public void OnValueChange5() {
        OnValueChange(5);
    }

    // 音乐开关
    private void OnSoundClick(GameObject go) {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        // Unlike UpdateUserInfo, there is no null check here, so this throws if no UserInfo is
        // loaded.
        userInfo.IsSoundOpen = !userInfo.IsSoundOpen;
        // Music is applied through MainScene, while the effect flag in OnEffectClick goes to the
        // static UIPlaySound.bEffectOpen.
        MainScene.instance.IsSoundOpen(userInfo.IsSoundOpen);
        AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
        UpdateUserInfo();
    }

    // 音效开关
    private void OnEffectClick(GameObject go) {
        UserInfo userInfo = UserInfoManager.getInstance().GetInfo();
        userInfo.IsEffectOpen = !userInfo.IsEffectOpen;
        UIPlaySound.bEffectOpen = userInfo.IsEffectOpen;
        AVOSCloudReq.instance.UpdateUserInfo(userInfo, false);
        UpdateUserInfo();
    }

    // 修改角色名称
    private void OnRenameClick(GameObject go) {
        // Only null or empty text is rejected; a name made only of spaces passes.
        if (string.IsNullOrEmpty(nameInput.value)) {
            GameInfoManager.getInstance().AddTip("请输入角色名称");
            return;
        }
        MyHeroInfo myHeroInfo = MyHeroInfoManager.getInstance().GetInfo(0);
        // The local hero name changes before the update request is made.
        myHeroInfo.Name = nameInput.value;
        AVOSCloudReq.instance.UpdateMyHeroInfo(myHeroInfo);
    }

    // 切换账号
    private void OnChangeAccountClick(GameObject go) {
        AVOSCloudReq.instance.LogOut();
        // 重新淡入开始界面再进登录，那时 BaseManager 已重建对象池
        GameInfoManager.bGameStart = false;
        Application.LoadLevel("Login");
    }

    private void OnCloseClick(GameObject go) {
        // The UI state is cleared before the popup destroys itself.
        SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
        Destroy(gameObject);
    }
}
