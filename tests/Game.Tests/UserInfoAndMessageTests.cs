using System;
using System.Collections.Generic;
using System.Threading;
using AVOSCloud;
using Xunit;

/// <summary>
/// A new player's UserInfo row and the queue that carries cloud replies to the frame loop.
/// </summary>
[Collection("InProcess")]
public class UserInfoAndMessageTests
{
    [Fact]
    public void FreshUserInfoRowGetsTheDefaultsTheGameParses()
    {
        new RechargeInfoManager(); // as CsvManager loads it
        // the 8 columns AddUserInfo writes
        DateTime now = DateTime.Now.ToUniversalTime();
        AVObject row = new AVObject("UserInfo");
        row["ID"] = Guid.NewGuid().ToString("N");
        row["ServerID"] = 1;
        row["GameID"] = 1;
        row["VersionID"] = 1;
        row["UserName"] = "u";
        row["Rank"] = 10000;
        row["LoginTime"] = now;
        row["ExitTime"] = now;
        row.SaveAsync().Wait();
        AVObject obj = new AVQuery<AVObject>("UserInfo").WhereEqualTo("ID", row["ID"]).FirstOrDefaultAsync().Result;

        UserInfoManager.getInstance().ReadInfoJson(obj);

        UserInfo info = UserInfoManager.getInstance().GetInfo();
        Assert.Equal(row.ObjectId, info.ObjectID);
        // AVOSCloudReq.UpdateRewardTimer parses it every second
        string[] timer = info.RewardTimer.Split('|');
        Assert.Equal(0, int.Parse(timer[0]));
        Assert.Equal(0, int.Parse(timer[1]));
        Assert.False(bool.Parse(timer[2]));
        Assert.False(bool.Parse(timer[3]));
        Assert.Equal(RechargeInfoManager.getInstance().GetInfoCount(), info.RechargeTimes.Split('|').Length);
        Assert.True(info.MonsterMax > 0);
        Assert.Equal(0, info.GuideID);
        Assert.NotNull(info.Sex);
        Assert.Equal(now.ToString(), info.ExitTime);
    }

    [Fact]
    public void MessagesFilledFromAnotherThreadComeOutInOrder()
    {
        MessageManager messages = MessageManager.getInstance();
        while (messages.GetCount() > 0) messages.DelInfo();

        const int count = 1000;
        Thread sender = new Thread(() =>
        {
            for (int i = 0; i < count; i++)
            {
                MessageInfo info = new MessageInfo();
                info.MainCmdType = (AVOSCloudReq.MainCmdType)i;
                messages.AddInfo(info);
            }
        });
        sender.Start();

        // as AVOSCloudReq.Update drains it
        List<int> received = new List<int>();
        while (received.Count < count)
        {
            if (messages.GetCount() > 0)
            {
                received.Add((int)messages.GetInfo(0).MainCmdType);
                messages.DelInfo();
            }
        }
        sender.Join();

        for (int i = 0; i < count; i++) Assert.Equal(i, received[i]);
        Assert.Equal(0, messages.GetCount());
    }
}
