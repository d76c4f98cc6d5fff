/*
 * Clones a fixed set of manager prefabs from Resources/Prefabs when the component starts, in the
 * order shown, and keeps each one across scene loads with DontDestroyOnLoad. A static flag per
 * prefab records that its clone exists, so a BaseManager in a later or reloaded scene skips it
 * rather than making a duplicate.
 */
using UnityEngine;

public class BaseManager : MonoBehaviour {

    /// <summary>
    /// Static, so these flags outlive scene loads; each starts false and is set once its prefab has
    /// been cloned.
    /// </summary>
    public static bool bCloneSceneManager = false;
    public static bool bCloneGameManager = false;
    public static bool bCloneAVOSCloud = false;
    public static bool bClonePoolManager = false;
    public static bool bCloneAndroidManager = false;
    public static bool bCloneCsvManager = false;
    public static bool bCloneTweenManager = false;

    void Start () {
        // Each clone's Awake runs inside Instantiate during this Start, so scene scripts looking
        // for these objects in their own Awake will not find them yet.
        InitDontDestroyObject();
    }

    // Update is called once per frame
    void Update () {
        
    }

    void InitDontDestroyObject()
    {
        if (!bCloneGameManager) {
            GameObject GO_GameManager = Instantiate(Resources.Load("Prefabs/GameManager"), Vector3.zero, Quaternion.identity) as GameObject;
            // Removes the "(Clone)" suffix that Unity adds, so other code can find the object by
            // its plain name.
            GO_GameManager.name = "GameManager";
            DontDestroyOnLoad(GO_GameManager);
            // The flag is set only after the object is made persistent, so if the load throws
            // first, the flag stays false and a later Start tries again.
            bCloneGameManager = true;
        }

        if (!bCloneAVOSCloud) {
            GameObject GO_AVOSCloud = Instantiate(Resources.Load("Prefabs/AVOSCloud"), Vector3.zero, Quaternion.identity) as GameObject;
            GO_AVOSCloud.name = "AVOSCloud";
            DontDestroyOnLoad(GO_AVOSCloud);
            bCloneAVOSCloud = true;
        }

        if (!bClonePoolManager) {
            GameObject GO_PoolManager = Instantiate(Resources.Load("Prefabs/PoolManager"), Vector3.zero, Quaternion.identity) as GameObject;
            GO_PoolManager.name = "PoolManager";
            DontDestroyOnLoad(GO_PoolManager);
            bClonePoolManager = true;
        }

        if (!bCloneAndroidManager) {
            GameObject GO_AndroidManager = Instantiate(Resources.Load("Prefabs/AndroidManager"), Vector3.zero, Quaternion.identity) as GameObject;
            GO_AndroidManager.name = "AndroidManager";
            DontDestroyOnLoad(GO_AndroidManager);
            bCloneAndroidManager = true;
        }

        if (!bCloneCsvManager) {
            GameObject GO_CsvManager = Instantiate(Resources.Load("Prefabs/CsvManager"), Vector3.zero, Quaternion.identity) as GameObject;
            GO_CsvManager.name = "CsvManager";
            DontDestroyOnLoad(GO_CsvManager);
            bCloneCsvManager = true;
        }

        if (!bCloneTweenManager) {
            GameObject GO_TweenManager = Instantiate(Resources.Load("Prefabs/TweenManager"), Vector3.zero, Quaternion.identity) as GameObject;
            GO_TweenManager.name = "TweenManager";
            DontDestroyOnLoad(GO_TweenManager);
            bCloneTweenManager = true;
        }
    }
}
