/*
 * Stores a notice as plain read-write values: a string ObjectID, the longs TID and ID, and Title
 * and Content strings that start null.
 */
using UnityEngine;

public class NoticeInfo
{
    private string strObjectID;
    private long lTID;
    /// <summary>
    /// This field is typed long like TID, despite its n prefix.
    /// </summary>
    private long nID;
    private string strTitle;
    private string strContent;

    public string ObjectID
    {
        set { this.strObjectID = value; }
        get { return this.strObjectID; }
    }

    public long TID
    {
        set { this.lTID = value; }
        get { return this.lTID; }
    }

    public long ID
    {
        set { this.nID = value; }
        get { return this.nID; }
    }

    public string Title
    {
        set { this.strTitle = value; }
        get { return this.strTitle; }
    }

    public string Content
    {
        set { this.strContent = value; }
        get { return this.strContent; }
    }
}
