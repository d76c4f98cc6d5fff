/*
 * Shows the pre-battle popup for a boss search. Init hooks the battle button, waits half a second,
 * sets the title and fills a UIGrid with reward-tip prefabs chosen by the search count.
 * OnBattleClick switches the battle scene to forest mode, requests the battle scene and destroys
 * the popup. The static instance is assigned in Awake, so it refers to the popup only after Awake
 * has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Serialize;
using Assets.Script.Model;
using AVOSCloud;

/// <summary>
/// 选区寻找BOSS战代码弹出界面
/// </summary>
public class ReadyBattlePopup : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so the popup that awoke last is the one reached through this field.
    /// </summary>
    public static ReadyBattlePopup instance;

    public UILabel titleLabel;                  //标题文本
    /// <summary>
    /// Receives every instantiated reward tip. It must carry a UIGrid component, because each case
    /// calls GetComponent&lt;UIGrid&gt;().AddChild on it.
    /// </summary>
    public GameObject gridGo;                   //物品容器对象
    /// <summary>
    /// Battle button; Init assigns OnBattleClick as its click handler.
    /// </summary>
    public GameObject guide1037;

    void Awake()
    {
        instance = this;
    }

    //初始化
    public IEnumerator Init(string strTitle, int nSearchBossNumber = 1)
    {
        //按钮：战斗
        UIEventListener.Get(guide1037).onClick = OnBattleClick;

        //等待铺满屏幕背景
        yield return new WaitForSeconds(0.5f);
    
        // The handler was assigned before the half-second wait, so a click during the wait already
        // starts the battle while the title and tips are still empty.
        titleLabel.text = strTitle;

        // Counts 1 to 3 each add three tips and count 4 adds two; any other count leaves the grid
        // empty. Cases 2 and 3 load the same prefabs, while case 1 uses RewardTip3 in the middle
        // slot.
        switch(nSearchBossNumber)
        {
            case 1:
                {
                    // Instantiate returns Object, so the as-cast recovers the GameObject clone of
                    // the prefab loaded from the Resources folder.
                    GameObject rewardTipGo1 = Instantiate(Resources.Load("Prefabs/RewardTip5BgSprite3"), Vector3.zero, Quaternion.identity) as GameObject;
                    // Names follow the slot, not the prefab: the first slot is called
                    // RewardTip1BgSprite even when it holds the RewardTip5 prefab, so a name
                    // identifies a slot position.
                    rewardTipGo1.name = "RewardTip1BgSprite";
                    // Assigning transform.parent keeps the world transform, so the local scale and
                    // position are reset right after to place the clone in the grid's own space.
                    rewardTipGo1.transform.parent = gridGo.transform;
                    rewardTipGo1.transform.localScale = new Vector3(1f, 1f, 1f);
                    rewardTipGo1.transform.localPosition = new Vector3(0f, 0f, 0f);

                    // UIGrid.AddChild puts the transform into the grid's ordered children, and the
                    // grid lays out the tips from there; the zero local position set above is only
                    // a starting point.
                    gridGo.GetComponent<UIGrid>().AddChild(rewardTipGo1.transform);
                }

                {
                    GameObject rewardTipGo2 = Instantiate(Resources.Load("Prefabs/RewardTip3BgSprite3"), Vector3.zero, Quaternion.identity) as GameObject;
                    rewardTipGo2.name = "RewardTip2BgSprite";
                    rewardTipGo2.transform.parent = gridGo.transform;
                    rewardTipGo2.transform.localScale = new Vector3(1f, 1f, 1f);
                    rewardTipGo2.transform.localPosition = new Vector3(0f, 0f, 0f);

                    gridGo.GetComponent<UIGrid>().AddChild(rewardTipGo2.transform);
                }

                {
                    GameObject rewardTipGo3 = Instantiate(Resources.Load("Prefabs/RewardTip4BgSprite3"), Vector3.zero, Quaternion.identity) as GameObject;
                    rewardTipGo3.name = "RewardTip3BgSprite";
                    rewardTipGo3.transform.parent = gridGo.transform;
                    rewardTipGo3.transform.localScale = new Vector3(1f, 1f, 1f);
                    rewardTipGo3.transform.localPosition = new Vector3(0f, 0f, 0f);

                    gridGo.GetComponent<UIGrid>().AddChild(rewardTipGo3.transform);
                }
            break;
            // Same three prefabs as case 3: RewardTip5, RewardTip1 and RewardTip4, in that order.
            case 2:
                {
                    GameObject rewardTipGo1 = Instantiate(Resources.Load("Prefabs/RewardTip5BgSprite3"), Vector3.zero, Quaternion.identity) as GameObject;
                    rewardTipGo1.name = "RewardTip1BgSprite";
                    rewardTipGo1.transform.parent = gridGo.transform;
                    rewardTipGo1.transform.localScale = new Vector3(1f, 1f, 1f);
                    rewardTipGo1.transform.localPosition = new Vector3(0f, 0f, 0f);

                    gridGo.GetComponent<UIGrid>().AddChild(rewardTipGo1.transform);
                }

                {
                    GameObject rewardTipGo2 = Instantiate(Resources.Load("Prefabs/RewardTip1BgSprite3"), Vector3.zero, Quaternion.identity) as GameObject;
                    rewardTipGo2.name = "RewardTip2BgSprite";
                    rewardTipGo2.transform.parent = gridGo.transform;
                    rewardTipGo2.transform.localScale = new Vector3(1f, 1f, 1f);
                    rewardTipGo2.transform.localPosition = new Vector3(0f, 0f, 0f);

                    gridGo.GetComponent<UIGrid>().AddChild(rewardTipGo2.transform);
                }

                {
                    GameObject rewardTipGo3 = Instantiate(Resources.Load("Prefabs/RewardTip4BgSprite3"), Vector3.zero, Quaternion.identity) as GameObject;
                    rewardTipGo3.name = "RewardTip3BgSprite";
                    rewardTipGo3.transform.parent = gridGo.transform;
                    rewardTipGo3.transform.localScale = new Vector3(1f, 1f, 1f);
                    rewardTipGo3.transform.localPosition = new Vector3(0f, 0f, 0f);

                    gridGo.GetComponent<UIGrid>().AddChild(rewardTipGo3.transform);
                }
            break;
            case 3:
                {
                    GameObject rewardTipGo1 = Instantiate(Resources.Load("Prefabs/RewardTip5BgSprite3"), Vector3.zero, Quaternion.identity) as GameObject;
                    rewardTipGo1.name = "RewardTip1BgSprite";
                    rewardTipGo1.transform.parent = gridGo.transform;
                    rewardTipGo1.transform.localScale = new Vector3(1f, 1f, 1f);
                    rewardTipGo1.transform.localPosition = new Vector3(0f, 0f, 0f);

                    gridGo.GetComponent<UIGrid>().AddChild(rewardTipGo1.transform);
                }

                {
                    GameObject rewardTipGo2 = Instantiate(Resources.Load("Prefabs/RewardTip1BgSprite3"), Vector3.zero, Quaternion.identity) as GameObject;
                    rewardTipGo2.name = "RewardTip2BgSprite";
                    rewardTipGo2.transform.parent = gridGo.transform;
                    rewardTipGo2.transform.localScale = new Vector3(1f, 1f, 1f);
                    rewardTipGo2.transform.localPosition = new Vector3(0f, 0f, 0f);

                    gridGo.GetComponent<UIGrid>().AddChild(rewardTipGo2.transform);
                }

                {
                    GameObject rewardTipGo3 = Instantiate(Resources.Load("Prefabs/RewardTip4BgSprite3"), Vector3.zero, Quaternion.identity) as GameObject;
                    rewardTipGo3.name = "RewardTip3BgSprite";
                    rewardTipGo3.transform.parent = gridGo.transform;
                    rewardTipGo3.transform.localScale = new Vector3(1f, 1f, 1f);
                    rewardTipGo3.transform.localPosition = new Vector3(0f, 0f, 0f);

                    gridGo.GetComponent<UIGrid>().AddChild(rewardTipGo3.transform);
                }
            break;
            // Only two tips, RewardTip1 then RewardTip2, so this count shows one slot fewer than
            // the others.
            case 4:
                {
                    GameObject rewardTipGo1 = Instantiate(Resources.Load("Prefabs/RewardTip1BgSprite3"), Vector3.zero, Quaternion.identity) as GameObject;
                    rewardTipGo1.name = "RewardTip1BgSprite";
                    rewardTipGo1.transform.parent = gridGo.transform;
                    rewardTipGo1.transform.localScale = new Vector3(1f, 1f, 1f);
                    rewardTipGo1.transform.localPosition = new Vector3(0f, 0f, 0f);

                    gridGo.GetComponent<UIGrid>().AddChild(rewardTipGo1.transform);
                }

                {
                    GameObject rewardTipGo2 = Instantiate(Resources.Load("Prefabs/RewardTip2BgSprite3"), Vector3.zero, Quaternion.identity) as GameObject;
                    rewardTipGo2.name = "RewardTip2BgSprite";
                    rewardTipGo2.transform.parent = gridGo.transform;
                    rewardTipGo2.transform.localScale = new Vector3(1f, 1f, 1f);
                    rewardTipGo2.transform.localPosition = new Vector3(0f, 0f, 0f);

                    gridGo.GetComponent<UIGrid>().AddChild(rewardTipGo2.transform);
                }
            break;
        }
    }

    //战斗：进入森林模式的战斗（奖励在探索时已定下）
    private void OnBattleClick(GameObject go)
    {
        // The mode must be set on BattleScene.instance before ChangeScene is called; the scene
        // transition is then left to SceneManager.
        BattleScene.instance.CurrentMode = BattleScene.Mode.FOREST;
        SceneManager.instance.ChangeScene(SceneManager.Scene.SCENE_BATTLE);
        // Unity's Destroy takes effect at the end of the frame, so this handler finishes normally
        // after the scene change has been requested.
        Destroy(gameObject);
    }
}
