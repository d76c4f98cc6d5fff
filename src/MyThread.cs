/*
 * Blocks the calling thread, logging once a second and incrementing the public count until it
 * reaches 20; the do-while always runs at least once, even if count already starts at 20 or more.
 */
using UnityEngine;

public class MyThread
{
    public int count;
    private string thrdName;

    public MyThread(string nam)
    {
        count = 0;
        thrdName = nam;
    }

    public void run()
    {
        do
        {
            System.Threading.Thread.Sleep(1000);
            Debug.Log("thread");
            count++;

        } while (count < 20);
    }
}
