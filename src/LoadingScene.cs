/*
 * Drives the loading screen between scenes. LoadNewScene stores the target name in a static field,
 * clears bFinished and loads the Loading scene. This component then starts an async load of that
 * name with activation held back. Update moves the slider with load progress and allows activation
 * once the load is done or the eased bar reads 100%. Awake frees memory and places an animated pet
 * sprite. The static fields carry the target across the scene change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LoadingScene : MonoBehaviour {
    public static string strLoadingName;
    public static bool bFinished;

    public UISlider slider;
    public UILabel label;
    public UILabel tipLabel;
    /// <summary>
    /// This field hides the inherited gameObject, so in this class gameObject means the object
    /// assigned in the Inspector, which becomes the pet sprite's parent.
    /// </summary>
    public GameObject gameObject;

    private AsyncOperation async;
    private string strLabel;
    public string StrLabel { //为了方便随时更改显示信息，比如更表下载、解压状态等
        set {
            strLabel = value;
        }
        get {
            return strLabel;
        }
    }

    void Awake() {
        // Unused assets are unloaded, then a collection runs, finalizers are awaited and a second
        // collection reclaims what the finalizers released.
        Resources.UnloadUnusedAssets();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        // Number 39 selects the NewPet4 prefab (range 31 to 40). Adding 1000 gives 1039, and
        // Substring(1, 3) yields "039", the zero-padded clip name that is played.
        int nNumber = 39;
        int nTempNumber = 1000 + nNumber;
        GameObject _go = Instantiate(Resources.Load("Prefabs/Role/Pet/" + GetNewPetPrefabName(nNumber)), Vector3.zero, Quaternion.identity) as GameObject;
        if (_go != null) {
            _go.GetComponent<tk2dSpriteAnimator>().Play(nTempNumber.ToString().Substring(1, 3));
            _go.transform.parent = gameObject.transform;
            _go.transform.localScale = new Vector3(20f, 20f, 1f);
            _go.transform.localPosition = new Vector3(0f, 90f, 0f);
            _go.layer = LayerMask.NameToLayer("UI");
        }
        if (tipLabel != null) {
            tipLabel.text = GameInfoManager.getInstance().GetTip();
        }
    }

	// Use this for initialization
	void Start () {
        StartCoroutine("BeginLoading");
	}

	// Update is called once per frame
	void Update () {
        if (slider != null) {
            if (async != null) {
                if (async.isDone) {
                    slider.value = 1;
                    async.allowSceneActivation = true;
                }
                else if (slider.value < 0.9f) {
                    slider.value = async.progress;
                }
                else if (slider.value >= 0.9f) {
                    slider.value = Mathf.Lerp(slider.value, 1f, Time.deltaTime * 1f);
                    if ((slider.value * 100).ToString("0").Equals("100")) {
                        async.allowSceneActivation = true;
                    }
                }
            }
            else if (bFinished) {
                Debug.Log("isFinished");
                slider.value = 1;
                if (async != null) {
                    async.allowSceneActivation = true;
                }
            }
            if (label != null) {
                label.text = "加载进度：[FF0000] " + (slider.value * 100f).ToString("0") + "%";
            }
        }
	}

    private IEnumerator BeginLoading() {
        // A null or empty name skips the load and leaves async null.
        if (!string.IsNullOrEmpty(strLoadingName)) {
            async = Application.LoadLevelAsync(strLoadingName);
            async.allowSceneActivation = false;
            yield return async;
        }
    }

    /// <summary>
    /// Call this to change scenes through the loading screen: it records the target and clears
    /// bFinished before the Loading scene starts, and that scene's LoadingScene reads
    /// strLoadingName.
    /// </summary>
    public static void LoadNewScene(string strSceneName) {
        bFinished = false;
        strLoadingName = strSceneName;
        Application.LoadLevel("Loading");
    }

    /// <summary>
    /// Maps a pet number to a prefab in groups of ten, from 1–10 to NewPet1 through 171–180 to
    /// NewPet18; numbers outside 1 to 180 fall back to NewPetAnimatedSprite.
    /// </summary>
    private string GetNewPetPrefabName(int nNumber) {
        string _strPrefabName = "NewPetAnimatedSprite";
        if ((nNumber >= 1) && (nNumber <= 10)) {
            _strPrefabName = "NewPet1AnimatedSprite";
        }
        else if ((nNumber >= 11) && (nNumber <= 20)) {
            _strPrefabName = "NewPet2AnimatedSprite";
        }
        else if ((nNumber >= 21) && (nNumber <= 30)) {
            _strPrefabName = "NewPet3AnimatedSprite";
        }
        else if ((nNumber >= 31) && (nNumber <= 40)) {
            _strPrefabName = "NewPet4AnimatedSprite";
        }
        else if ((nNumber >= 41) && (nNumber <= 50)) {
            _strPrefabName = "NewPet5AnimatedSprite";
        }
        else if ((nNumber >= 51) && (nNumber <= 60)) {
            _strPrefabName = "NewPet6AnimatedSprite";
        }
        else if ((nNumber >= 61) && (nNumber <= 70)) {
            _strPrefabName = "NewPet7AnimatedSprite";
        }
        else if ((nNumber >= 71) && (nNumber <= 80)) {
            _strPrefabName = "NewPet8AnimatedSprite";
        }
        else if ((nNumber >= 81) && (nNumber <= 90)) {
            _strPrefabName = "NewPet9AnimatedSprite";
        }
        else if ((nNumber >= 91) && (nNumber <= 100)) {
            _strPrefabName = "NewPet10AnimatedSprite";
        }
        else if ((nNumber >= 101) && (nNumber <= 110)) {
            _strPrefabName = "NewPet11AnimatedSprite";
        }
        else if ((nNumber >= 111) && (nNumber <= 120)) {
            _strPrefabName = "NewPet12AnimatedSprite";
        }
        else if ((nNumber >= 121) && (nNumber <= 130)) {
            _strPrefabName = "NewPet13AnimatedSprite";
        }
        else if ((nNumber >= 131) && (nNumber <= 140)) {
            _strPrefabName = "NewPet14AnimatedSprite";
        }
        else if ((nNumber >= 141) && (nNumber <= 150)) {
            _strPrefabName = "NewPet15AnimatedSprite";
        }
        else if ((nNumber >= 151) && (nNumber <= 160)) {
            _strPrefabName = "NewPet16AnimatedSprite";
        }
        else if ((nNumber >= 161) && (nNumber <= 170)) {
            _strPrefabName = "NewPet17AnimatedSprite";
        }
        else if ((nNumber >= 171) && (nNumber <= 180)) {
            _strPrefabName = "NewPet18AnimatedSprite";
        }
        return _strPrefabName;
    }
}
