using UnityEngine;
using System.Collections;

/// <summary>
/// Overlay animations over the main screen: 1 when the team's power rises (or a hero levels up),
/// 2 when it falls. Each shows for a second.
/// </summary>
public class AnimScene : MonoBehaviour {
    public static AnimScene instance;

    void Awake() {
        instance = this;
    }

    public void PlayAnimation(int n) {
        StartCoroutine(Play(transform.FindChild("Animation" + n).gameObject));
    }

    IEnumerator Play(GameObject go) {
        go.SetActive(true);
        yield return new WaitForSeconds(1f);
        go.SetActive(false);
    }
}
