/*
 * Finish hides every addHpFlashSprite entry that is non-null and still active, skipping null
 * slots.
 */
using UnityEngine;

public class AddHpAnimEvent : MonoBehaviour {
	public GameObject[] addHpFlashSprite;

	private void Finish() {
		for (int index = 0; index < addHpFlashSprite.Length; ++index) {
			if (addHpFlashSprite[index] != null && addHpFlashSprite[index].active == true) {
				addHpFlashSprite[index].SetActive(false);
			}
		}
	}
}
