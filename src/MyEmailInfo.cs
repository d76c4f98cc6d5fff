/*
 * Adds to EmailInfo one IsRead flag, a plain pass-through that starts false.
 */
using UnityEngine;

public class MyEmailInfo : EmailInfo
{
    private bool bRead;

    public bool IsRead
    {
        set { this.bRead = value; }
        get { return this.bRead; }
    }
}
