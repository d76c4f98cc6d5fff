/*
 * Shows a pet's evolution result and commits the evolution to the saved pet. Init is a coroutine:
 * it stores the old number, new number and pet index, wires the close button and starts
 * PlayCurrentLevelPet, which spawns the old form's animated prefab. Two seconds later it rewrites
 * the MyPetInfo at that index to the new number and stats and sends it through AVOSCloudReq.
 * PlayNextLevelPet swaps the animation for the new form and fills the name and skill labels.
 * Closing is ignored until IsEvolveSuccess is true.
 */
using UnityEngine;
using System.Collections;

public class PetEvolveResultPopup : MonoBehaviour
{
	public static PetEvolveResultPopup instance;
	/// <summary>
	/// Gates OnCloseClick; nothing in this class sets it, so it stays false until other code does.
	/// </summary>
	public bool IsEvolveSuccess = false;
	GameObject animGo;
	public GameObject efGo1;
	public GameObject efGo2;
	private int nIndex;
	private int nNumber;
	private int nLastNumber;
	public UILabel nameLabel;
	public UILabel introLabel;

	public int Index {
		get {
			return nIndex;
		}
		set {
			nIndex = value;
		}
	}
	
	public int Number {
		get {
			return nNumber;
		}
		set {
			nNumber = value;
		}
	}
	
	public int LastNumber {
		get {
			return nLastNumber;
		}
		set {
			nLastNumber = value;
		}
	}

	void Awake ()
	{
		instance = this;
	}
	
	public IEnumerator Init (int nLastNumber, int nNumber, int nIndex)
	{
		LastNumber = nLastNumber;
		Number = nNumber;
		Index = nIndex;
		UIEventListener.Get (transform.FindChild ("CloseBtSprite").gameObject).onClick = OnCloseClick;
		StartCoroutine (PlayCurrentLevelPet ());
		// The old form plays for two seconds before the saved pet is changed.
		yield return new WaitForSeconds (2f);
		// 更新宠物
		MyPetInfo myPetInfo = MyPetInfoManager.getInstance ().GetInfo (nIndex);
		// An index with no pet leaves the data untouched, though the animation still runs.
		if (myPetInfo != null) {
			int nLevel = myPetInfo.Level;
			int nNextNumber = nNumber;
			// Evolving raises Level by one and resets Lv to 1, e.g. Level 1 at Lv 40 becomes Level
			// 2 at Lv 1 under the new number.
			int nNextLevel = nLevel + 1;
			int nNextLv = 1;
			// The new stats come from the table row for the new number at Lv 1, with the pet's Gro
			// kept.
			PetInfo newPetInfo = PetInfoManager.getInstance ().GetInfoByNumberLv (nNextNumber, nNextLv, myPetInfo.Gro);
			myPetInfo.Level = nNextLevel;
			myPetInfo.Lv = nNextLv;
			myPetInfo.Number = nNextNumber;
			myPetInfo.Name = newPetInfo.Name;
			myPetInfo.Intro = newPetInfo.Intro;
			myPetInfo.HP = newPetInfo.HP;
			myPetInfo.Atc = newPetInfo.Atc;
			myPetInfo.Def = newPetInfo.Def;
			myPetInfo.Evd = newPetInfo.Evd;
			myPetInfo.Spe = newPetInfo.Spe;
			AVOSCloudReq.instance.UpdateMyPetInfo (myPetInfo, 20000);
		}
	}

	// Closes once the evolved pet is saved, back to the evolve popup.
	void OnCloseClick (GameObject go)
	{
		if (IsEvolveSuccess) {
			SceneManager.instance.CurrentUI = SceneManager.UI.UI_PET_TYPE_EVOLVE;
			Destroy (gameObject);
		}
	}

	public IEnumerator PlayCurrentLevelPet ()
	{
		// 动作名
		int nAnimationName = 1000 + nLastNumber;
		// The prefab is chosen by the previous number, so the old form is what shows first.
		animGo = Instantiate (Resources.Load ("Prefabs/Role/Pet/" + GameInfoManager.getInstance ().GetNewPetPrefabName (nLastNumber)), Vector3.zero, Quaternion.identity)as GameObject;
		if (animGo != null) {
			animGo.name = GameInfoManager.getInstance ().GetNewPetPrefabName (nLastNumber);
			// The clip name is the number offset by 1000 and cut to three characters, e.g. number
			// 25 gives "1025" and clip "025", a zero-padded name.
			animGo.GetComponent<tk2dSpriteAnimator> ().Play (nAnimationName.ToString ().Substring (1, 3));
			animGo.transform.parent = transform.FindChild ("MainPanel/UIContainer");
			animGo.transform.localScale = new Vector3 (50f, 50f, 1f);
			animGo.transform.localPosition = new Vector3 (0f, 0f, 0f);
			animGo.layer = LayerMask.NameToLayer ("UI2");
		}
		// A zero-second wait still yields, so the coroutine ends on a later frame.
		yield return new WaitForSeconds (0f);
	}

	/// <summary>
	/// Replaces the old form with the new one: removes the old animation, hides both effect
	/// objects, then builds the new form the same way PlayCurrentLevelPet does.
	/// </summary>
	public IEnumerator PlayNextLevelPet ()
	{
		if (animGo != null) {
			Destroy (animGo);
		}
		if (efGo1 != null) {
			efGo1.SetActive (false);
		}
		if (efGo2 != null) {
			efGo2.SetActive (false);
		}
		// 动作名
		int nAnimationName = 1000 + Number;
		animGo = Instantiate (Resources.Load ("Prefabs/Role/Pet/" + GameInfoManager.getInstance ().GetNewPetPrefabName (Number)), Vector3.zero, Quaternion.identity)as GameObject;
		if (animGo != null) {
			animGo.name = GameInfoManager.getInstance ().GetNewPetPrefabName (nNumber);
			animGo.GetComponent<tk2dSpriteAnimator> ().Play (nAnimationName.ToString ().Substring (1, 3));
			animGo.transform.parent = transform.FindChild ("MainPanel/UIContainer");
			animGo.transform.localScale = new Vector3 (50f, 50f, 1f);
			animGo.transform.localPosition = new Vector3 (0f, 0f, 0f);
			animGo.layer = LayerMask.NameToLayer ("UI2");
		}
		// Reads the pet after Init's update has run, so the name shown is the evolved one.
		MyPetInfo myPetInfo = MyPetInfoManager.getInstance ().GetInfo (Index);
		// Gro is scaled by ten and rounded to look up the config, e.g. Gro 7.5 gives 75.
		int nGro = int.Parse ((myPetInfo.Gro * 10).ToString ("0"));
		PetConfig petConfig = PetConfigManager.getInstance ().GetInfoByID (Number, nGro);
		SkillInfo skillInfo = SkillInfoManager.getInstance ().GetInfoBySkillID (petConfig.SkillID);
		if (nameLabel != null) {
			nameLabel.text = myPetInfo.Name;
		}
		if (introLabel != null) {
			// The intro label joins the skill's name and description with a full-width colon.
			introLabel.text = skillInfo.Name + "：" + skillInfo.Intro;
		}
		yield return new WaitForSeconds (0f);
	}
}
