/*
 * Exposes the most recently awakened instance through a static field, and holds build settings: a
 * distribution channel chosen per instance, plus static debug, version and platform values.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public static GameManager instance;	

	// 设置渠道名称
	public enum Channel {
		CHANNEL_NULL,    //--0  第三方
		CHANNEL_UC,  	 //--1  UC
		CHANNEL_360, 	 //--2  360
		CHANNEL_MI,  	 //--3  小米
		CHANNEL_BAIDU,   //--4  百度
		CHANNEL_HUAWEI,  //--5  华为
		CHANNEL_AYOUXI,  //--6  沐瞳
		CHANNEL_YZ,      //--7  游众
		CHANNEL_JL,      //--8  金立
	}

	public Channel channel = Channel.CHANNEL_NULL;

	public static bool IsDebug;

	public static int NVersionId = 2016051802; //版本号
	public static bool IsAndroid = true; //Android 为true

	void Awake() {
		// A later instance replaces this reference instead of being rejected.
		instance = this;
		Debug.Log("设置版本号入口（当前版本号：" + NVersionId + "）");
	}
}
