using UnityEngine; 
using System;

/// <summary>
/// 人物创建场景
/// </summary>
public class CreateRoleScene : MonoBehaviour
{
	public static CreateRoleScene instance;
	
	private int nSex;
	private GameObject leftRoleGo;
	private GameObject rightRoleGo;
	private UIInput nameInput;
	
	/// <summary>
	/// 获得性别
	/// </summary>
	/// <value>
	/// The sex.
	/// </value>
	public int Sex
	{
		get { return nSex; }
		set { nSex = value; }
	}
	
	void Awake ()
	{
		instance = this;
		
		// The child paths are fixed; renaming these objects in the prefab makes Awake throw.
		leftRoleGo = transform.FindChild("MainPanel/UIContainer/LeftRoleBgSprite").gameObject;
		rightRoleGo = transform.FindChild("MainPanel/UIContainer/RightRoleBgSprite").gameObject;
		nameInput = transform.FindChild("MainPanel/UIContainer/NameInput").GetComponent<UIInput>();
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void Init ()
	{
		// Resets the sex choice and both portrait scales, since a selected portrait may have been
		// scaled up.
		Sex = 0;
		leftRoleGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		rightRoleGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		nameInput.value = String.Empty;
	}
	
	/// <summary>
	/// 重置
	/// </summary>
	public void Reset()
	{
		nameInput.value = String.Empty;
	}
	
	private void UpdateRoleInfoList ()
	{
	}
}
