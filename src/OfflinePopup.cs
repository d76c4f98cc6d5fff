using UnityEngine;

public class OfflinePopup : MonoBehaviour
{
	public static OfflinePopup instance;
	public UILabel contentLabel;

	void Awake ()
	{
		instance = this;
	}

	/// <summary>
	/// With no contentLabel assigned, this call changes nothing.
	/// </summary>
	public void Init (string strContent)
	{
		UIEventListener.Get(transform.FindChild("CloseBtSprite").gameObject).onClick = OnCloseClick;
		if (contentLabel != null) {
			contentLabel.text = strContent;
		}
	}

	//关闭
	void OnCloseClick (GameObject go)
	{
		StartCoroutine(TweenManager.instance.OnTweenClose(gameObject, 0f, true));
		SceneManager.instance.CurrentUI = SceneManager.UI.UI_NULL;
		Destroy(gameObject);
	}
}
