/*
 * Shows floating text tips. Each tip is a copy of a label prefab placed under a parent. A
 * TweenAlpha fades it out over two seconds, and the tip is destroyed when the fade ends. tipList
 * tracks the tips so GetTipCount can say how many are still showing. The finish callback removes
 * its own entry, and GetTipCount also drops entries Unity has already destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飘字提示：在提示层显示一行文字，淡出后删除
/// </summary>
public class TipManager
{
    private static TipManager instance;
    private List<GameObject> tipList = new List<GameObject>();

    public static TipManager getInstance()
    {
        if (instance == null)
        {
            instance = new TipManager();
        }
        return instance;
    }

    public void AddTip(GameObject tipPrefab, GameObject parent, string text)
    {
        // Places the tip at the parent's local origin.
        AddTip(tipPrefab, parent, Vector3.zero, text);
    }

    // 放在提示层的指定位置
    public void AddTip(GameObject tipPrefab, Vector3 localPosition, string text)
    {
        // The path must exist in the open scene; GameObject.Find only returns active objects.
        AddTip(tipPrefab, GameObject.Find("UI Root/TipPanel/TipLabelPivot"), localPosition, text);
    }

    private void AddTip(GameObject tipPrefab, GameObject parent, Vector3 localPosition, string text)
    {
        GameObject tipGo = Object.Instantiate(tipPrefab) as GameObject;
        tipGo.transform.parent = parent.transform;
        // Setting transform.parent keeps the world scale, so the local scale is reset to 1 after
        // parenting.
        tipGo.transform.localScale = new Vector3(1f, 1f, 1f);
        tipGo.transform.localPosition = localPosition;
        tipGo.GetComponent<UILabel>().text = text;
        tipList.Add(tipGo);

        // 2秒淡出，然后删除
        TweenAlpha tween = tipGo.AddComponent<TweenAlpha>();
        tween.from = 1f;
        tween.to = 0f;
        tween.duration = 2f;
        EventDelegate.Add(tween.onFinished, delegate
        {
            // Removing the entry before Destroy keeps tipList free of tips whose fade has ended.
            tipList.Remove(tipGo);
            Object.Destroy(tipGo);
        });
        tween.PlayForward();
    }

    // 还在显示的提示个数（切换场景时随场景删除的也不算）
    public int GetTipCount()
    {
        // A destroyed GameObject compares equal to null in Unity, so tips destroyed with their
        // scene are pruned here before counting.
        tipList.RemoveAll(tipGo => tipGo == null);
        return tipList.Count;
    }
}
