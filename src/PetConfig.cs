/*
 * Stores three int values, ID, Number and SkillID, as plain read-write pass-throughs with no range
 * checks, all starting at zero.
 */
using UnityEngine;

public class PetConfig
{
    private int nID;
    private int nNumber;
    private int nSkillID;

    public int ID
    {
        set { this.nID = value; }
        get { return this.nID; }
    }

    public int Number
    {
        set { this.nNumber = value; }
        get { return this.nNumber; }
    }

    public int SkillID
    {
        set { this.nSkillID = value; }
        get { return this.nSkillID; }
    }
}
