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
		if (contentLabel != null) {
			contentLabel.text = strContent;
		}
	}
}
