/*
 * Sets instance in Awake and, in Start, finds the label under its background sprite.
 */
using UnityEngine;

public class PrintPanel : MonoBehaviour
{
	public static PrintPanel instance;
	public UILabel label;
	
	void Awake ()
	{
		instance = this;
	}
	
	void Start ()
	{
		label = transform.FindChild ("MainPanel/UIContainer/BgSprite/Label").GetComponent<UILabel> ();
	}
}
