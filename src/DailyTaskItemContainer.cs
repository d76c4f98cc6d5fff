using UnityEngine;

/// <summary>
/// Marker component the loop scroll view callback looks up on each row widget; it holds no state.
/// </summary>
public class DailyTaskItemContainer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
