/*
 * Holds the rewards of the most recent recruit draw in a singleton that is created on first use.
 * ResetInfoList replaces the whole list. GetCount and GetInfo then read it back by index.
 */
using System.Collections.Generic;
using Assets.Script.Model;

namespace Assets.Script.Logic
{
    /// <summary>
    /// 最近一次招募抽到的奖励
    /// </summary>
    public class MyRecruitRewardInfoManager
    {
        private static MyRecruitRewardInfoManager instance;
        private List<MyRecruitRewardInfo> infoList = new List<MyRecruitRewardInfo>();

        public static MyRecruitRewardInfoManager GetInstance()
        {
            if (instance == null)
            {
                instance = new MyRecruitRewardInfoManager();
            }
            return instance;
        }

        public int GetCount()
        {
            return infoList.Count;
        }

        public MyRecruitRewardInfo GetInfo(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException instead of returning null.
            return infoList[index];
        }

        // 换成这次抽到的奖励
        public void ResetInfoList(MyRecruitRewardInfo[] infos)
        {
            // The list copies the array, so later changes to the caller's array don't reach it; a
            // null array throws ArgumentNullException.
            infoList = new List<MyRecruitRewardInfo>(infos);
        }
    }
}
