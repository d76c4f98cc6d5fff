/*
 * Checks that MessageManager's shared queue, filled on one thread and drained on another, gives
 * every message once and in the order it was added. A sender thread adds 1000 messages while the
 * test thread reads the head and removes it, until all arrive or ten seconds pass.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

/// <summary>
/// The queue that carries cloud replies to the frame loop.
/// </summary>
[Collection("InProcess")]
public class MessageTests
{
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
                // The loop index, cast to the command type, tags each message with its send order.
                info.MainCmdType = (AVOSCloudReq.MainCmdType)i;
                messages.AddInfo(info);
            }
        });
        sender.Start();

        // as AVOSCloudReq.Update drains it; a broken queue fails when the time is up
        List<int> received = new List<int>();
        DateTime end = DateTime.Now.AddSeconds(10);
        while (received.Count < count && DateTime.Now < end)
        {
            if (messages.GetCount() > 0)
            {
                received.Add((int)messages.GetInfo(0).MainCmdType);
                messages.DelInfo();
            }
        }
        sender.Join();

        Assert.Equal(count, received.Count);
        for (int i = 0; i < count; i++) Assert.Equal(i, received[i]);
        Assert.Equal(0, messages.GetCount());
    }
}
