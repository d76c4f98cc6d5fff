/*
 * A MonoBehaviour whose Start and Update bodies are both empty.
 */
using UnityEngine;

public class MapItemContainer : MonoBehaviour
{
	void Start ()
	{

	}

	void Update ()
	{
	
	}
}
