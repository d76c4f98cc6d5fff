using UnityEngine;

/// <summary>
/// 挑战成功后领取奖励
/// </summary>
public class ChallengeTimesPopup : MonoBehaviour
{	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
