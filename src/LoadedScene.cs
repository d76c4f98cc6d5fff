/*
 * Shows one loading panel and a tip when the object wakes.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class LoadedScene : MonoBehaviour {
    public static LoadedScene instance;

    public GameObject[] containerGo;
    public UILabel tipLabel;

    void Awake() {
        instance = this;

        int[] arrNumber = new int[] { 2, 3, 4, 7, 8 };
        // Range with int bounds excludes 5, so nIndex is 0 to 4. The panel used is the picked
        // number minus one, so 7 shows containerGo[6]; element 9 is used when IsPopupOfflinePanel
        // is false.
        int nIndex = UnityEngine.Random.Range(0, 5);
        if (!GameInfoManager.getInstance().GetInfo().IsPopupOfflinePanel) {
            if (containerGo[9] != null) {
                containerGo[9].SetActive(true);
            }
        }
        else {
            if (containerGo[arrNumber[nIndex] - 1] != null) {
                containerGo[arrNumber[nIndex] - 1].SetActive(true);
            }
        }
        if (tipLabel != null) {
            tipLabel.text = GameInfoManager.getInstance().GetTip();
        }
    }
}
