using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Battle screen: a fight against the map's monster or boss, an arena opponent or what the forest
/// found, chosen by CurrentMode before the scene opens.
/// </summary>
public class BattleScene : MonoBehaviour {
    public static BattleScene instance;

    public enum Mode {
        MONSTER,
        BOSS,
        ARENA,
        FOREST
    }

    private Mode currentMode;
    public Mode CurrentMode {
        get { return currentMode; }
        set { currentMode = value; }
    }

    void Awake() {
        instance = this;
    }

    public IEnumerator Init() {
        yield return new WaitForSeconds(0f);
        TweenManager.instance.ReleasseLoadingScene();
    }

    public void Release() {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
