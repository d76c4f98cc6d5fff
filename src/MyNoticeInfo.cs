/*
 * Adds to NoticeInfo one IsRead flag, stored and returned as given and starting false.
 */
using UnityEngine;

public class MyNoticeInfo : NoticeInfo
{
    private bool bRead;

    public bool IsRead
    {
        set { this.bRead = value; }
        get { return this.bRead; }
    }
}
