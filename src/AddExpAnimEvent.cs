using UnityEngine;

public class AddExpAnimEvent : MonoBehaviour {
	public GameObject addExpFlashSprite;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Checked only every 50th frame, so visibility can lag the fighting state.
		if (Time.frameCount % 50 == 0 && addExpFlashSprite != null) {
			addExpFlashSprite.SetActive(MainScene.instance.IsFighting);
		}
	}
}
