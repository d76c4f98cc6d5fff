/*
 * Draws a looping texture animation on the GUI and, on the first mouse click, loads the Main scene
 * asynchronously while reflecting its progress in progressBar.
 */
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

public class NewSceneTest : MonoBehaviour {
    private float time;
    private float fps = 1.0f;
    public Texture2D[] animations;
    
    private int nowFrame;
    private AsyncOperation async;
    public UIProgressBar progressBar;
    private int progress;

    void Start () {
    }
    IEnumerator loadScene()
    {
        async = Application.LoadLevelAsync("Main");
        yield return async;
    }
    void OnGUI()
    {
        DrawAnimation(animations);
    }
    void Update () {
        time += Time.deltaTime;
        // async is assigned before the coroutine's first yield, so later clicks see it non-null
        // and never start a second load.
        if (Input.GetMouseButtonDown(0) && async == null)
        {
            StartCoroutine(loadScene());
        }
        if (async!=null)
        {
            // Converts the 0–1 progress to a percentage, e.g. 0.45 becomes 45.
            progress = (int)(async.progress*100);
            if(async.isDone)
            {
                progressBar.value = 1f;
            }
            else
            {
                progressBar.value = (async.progress);
            }
        }
    }
    private void DrawAnimation(Texture2D[] tex)
    {
        // time accumulates in Update; with fps 1.0 each texture stays for one second before
        // advancing.
        if (time>=1d/fps)
        {
            nowFrame++;
            time = 0;
            // Wraps back to the first texture after the last.
            if (nowFrame>=tex.Length)
            {
                nowFrame = 0;
            }
        }
        GUI.DrawTexture(new Rect(100, 100, 100, 100), tex[nowFrame]);
    }
}
