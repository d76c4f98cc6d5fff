/*
 * Opens the check-in popup on click, only while no other UI mode is active: it reuses the popup
 * under the main panel or builds it from a prefab, then tweens it open and calls its Init.
 */
using UnityEngine;

public class PopupCheckInButton : MonoBehaviour {

    GameObject panelGo;

    // Use this for initialization
    void Awake () {
        // Cached once, because new popups are parented to this panel; a missing path leaves it
        // null.
        panelGo = GameObject.Find ("UI Root/MainPanel");
        UIEventListener.Get (gameObject).onClick = OnButtonClick;
    }

    public void OnButtonClick(GameObject go)
    {
        if (SceneManager.instance.CurrentUI == SceneManager.UI.UI_NULL)
        {
            GameObject checkInPopupPanelGo = GameObject.Find ("UI Root/MainPanel/CheckInPopupPanel");
            if (checkInPopupPanelGo == null)
            {
                checkInPopupPanelGo = Instantiate(Resources.Load("Prefabs/CheckInPopupPanel3"), Vector3.zero, Quaternion.identity) as GameObject;
                // The name drops Unity's "(Clone)" suffix, so the Find above locates this popup on
                // later clicks instead of building another.
                checkInPopupPanelGo.name = "CheckInPopupPanel";
                checkInPopupPanelGo.transform.parent = panelGo.transform;
                checkInPopupPanelGo.transform.localScale = new Vector3(1, 1, 1);
                checkInPopupPanelGo.transform.localPosition = new Vector3(0, 0, 0);
            }

            StartCoroutine(TweenManager.instance.OnTweenOpen(checkInPopupPanelGo,0.0f,true));
            // Leaving UI_NULL makes further clicks do nothing until the mode is set back.
            SceneManager.instance.CurrentUI = SceneManager.UI.UI_MAIN_TYPE_CHECKIN;
            CheckInPopup.instance.Init ();
        }

    }
}
