/*
 * Holds a rank number, military name and renown value, all set once by the constructor; only name
 * and renown have getters.
 */
using System;

public class MilitaryRank
{
    private int rank;
    private String militaryName;
    private int renown;
    
    public MilitaryRank(int r, String mN, int mingwang)
    {
        this.rank = r;
        this.militaryName = mN;
        this.renown = mingwang;
    }

    public String GetMilitaryName()
    {
        return this.militaryName;
    }

    public int GetRenown()
    {
        return this.renown;
    }
}
