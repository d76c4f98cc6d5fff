/*
 * Plays an intro fade once per run and then switches to the login scene; any later load of this
 * scene goes straight to login, with GameInfoManager.bGameStart recording that the intro has
 * played.
 */
using UnityEngine;
using System;
using System.Collections;

public class StartScene : MonoBehaviour
{
	public static StartScene instance;

	bool bActive = false;
	public bool IsActive { get { return bActive; } set { bActive = value; } }

	TweenAlpha tween;

	void Awake()
	{
		instance = this;

		if (GameInfoManager.bGameStart)
		{
			if (SceneManager.instance != null)
				SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_LOGIN, SceneManager.UI.UI_NULL, SceneManager.Status.STATUS_NULL);
		}
		else
		{
			GameInfoManager.bGameStart = true;

			tween = GetComponent<TweenAlpha>();
			// Needs a TweenAlpha on this object; when the fade finishes, OnFinished starts the
			// scene change.
			EventDelegate.Add(tween.onFinished, OnFinished);
		}
	}

	void Start()
	{
	}

	void Update()
	{

	}

	void OnFinished()
	{
		StartCoroutine(ChangeScene());
	}

	public IEnumerator ChangeScene()
	{
		SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_LOGIN, SceneManager.UI.UI_NULL, SceneManager.Status.STATUS_NULL);

		yield return null;
	}

	public void Release()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
}
