/*
 * A MonoBehaviour with empty Start and Update, adding no behaviour itself.
 */
using UnityEngine;

public class PropItemContainer : MonoBehaviour
{
	void Start ()
	{
	
	}

	void Update ()
	{
	
	}
}
