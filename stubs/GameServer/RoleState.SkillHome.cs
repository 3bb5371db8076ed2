// Stand-in for the game server (not rebuilt): what the stand-in keeps of a role's skills, home, mercenaries and prisons.
using System.Collections.Generic;

/// <summary>
/// One building of a home (buildPototype: 3 tavern, 4 prison, 8 lingxiu hall, 1 production land).
/// A prison holds at most one slave, who works (state 2) until GainEnd and then waits (state 3).
/// </summary>
public class HomeBuilding
{
    public long Id;
    public int Type;
    public short Level = 1;
    // end of the running upgrade (ms), 0 when none
    public long UpgradeEnd;
    // prison: the slave's role id (0 none), the end of the enslavement, 1 idle / 2 working / 3 done
    public long SlaveId;
    public long SlaveEnd;
    public byte State;
    public long GainEnd;
    public int GainType;

    public HomeBuilding(long id, int type)
    {
        Id = id;
        Type = type;
    }
}

/// <summary>
/// One mercenary: the fields of the recruit record (Home_ResMessageHandler.enlistSoldier) and of
/// the full list (1208).
/// </summary>
public class Mercenary
{
    public long Id;
    public short Level = 1;
    public byte Grade;
    // hp, atk, def, matk, mdef; their growth per level; their aptitudes (资质); their potentials
    public int[] Attr = new int[5];
    public int[] Up = new int[5];
    public int[] Zizhi = new int[5];
    public int[] Potential = new int[5];
    // a refreshed aptitude waiting for keep / discard (1229), null when none
    public int[] NewZizhi;
    public byte Star = 1;
    public int Gengu;
    // a new mercenary is not yet fully loyal (100 is the top the window feeds it to)
    public int Loyalty = 60;
    public int MainSkill;
    public short MainSkillLevel = 1;
    public int SubSkill = -1;
    public byte SpecialAttr = 1;
    public int Wuhun;
    public string Model;
    public string Name;
}

public partial class RoleState
{
    public List<HomeBuilding> Buildings = new List<HomeBuilding>();
    public byte BuildQueueCount = 1;
    public List<Mercenary> Mercenaries = new List<Mercenary>();
    // free general recruits left today and the next free time of the three recruit kinds (ms)
    public byte GeneralRecruitCount = 5;
    public long GeneralRecruitNext;
    public long GoodRecruitNext;
    public long BestRecruitNext;
    // the master when this role is a slave (0 none), and until when
    public long OwnerId;
    public long OwnerEnd;
    // roles that enslaved this one (the revenge list)
    public List<long> Enemies = new List<long>();
    // skill bar: slot -> skill id; specialised skills; specialist points bought
    public Dictionary<byte, int> SkillBar = new Dictionary<byte, int>();
    public List<int> Specialized = new List<int>();
    public byte SpecialistBought;

    //the home every new role gets: tavern, lingxiu hall and two prisons, all at level 1
    public void BuildHome()
    {
        if (Buildings.Count > 0)
        {
            return;
        }
        int[] types = { 3, 8, 4, 4 };
        for (int i = 0; i < types.Length; i++)
        {
            Buildings.Add(new HomeBuilding(Id * 10 + i, types[i]));
        }
    }

    public HomeBuilding Building(long id)
    {
        foreach (HomeBuilding building in Buildings)
        {
            if (building.Id == id)
            {
                return building;
            }
        }
        return null;
    }

    public HomeBuilding BuildingOfType(int type)
    {
        foreach (HomeBuilding building in Buildings)
        {
            if (building.Type == type)
            {
                return building;
            }
        }
        return null;
    }

    public Mercenary FindMercenary(long id)
    {
        foreach (Mercenary mercenary in Mercenaries)
        {
            if (mercenary.Id == id)
            {
                return mercenary;
            }
        }
        return null;
    }

    //upgrades still running at the time given
    public int UpgradesRunning(long now)
    {
        int count = 0;
        foreach (HomeBuilding building in Buildings)
        {
            if (building.UpgradeEnd > now)
            {
                count++;
            }
        }
        return count;
    }

    //the formation cell of a mercenary (Formation, kept by the team handlers), 255 when it does not fight
    public byte MercenaryCell(long mercenaryId)
    {
        foreach (byte cell in Formation.Keys)
        {
            if (Formation[cell] == mercenaryId)
            {
                return cell;
            }
        }
        return 255;
    }

    //the skill bar slot of a skill, -1 when it is not on the bar
    public int BarSlot(int skillId)
    {
        foreach (byte slot in SkillBar.Keys)
        {
            if (SkillBar[slot] == skillId)
            {
                return slot;
            }
        }
        return -1;
    }

    public int BagCount(int itemId)
    {
        int count = 0;
        foreach (BagItem item in Items)
        {
            if (item.ItemId == itemId && item.Pos >= 0)
            {
                count += item.Count;
            }
        }
        return count;
    }

    //takes count of an item out of the bag (the caller checked there are enough)
    public void TakeFromBag(int itemId, int count)
    {
        for (int i = Items.Count - 1; i >= 0 && count > 0; i--)
        {
            BagItem item = Items[i];
            if (item.ItemId != itemId || item.Pos < 0)
            {
                continue;
            }
            int taken = item.Count < count ? item.Count : count;
            item.Count -= taken;
            count -= taken;
            if (item.Count == 0)
            {
                Items.RemoveAt(i);
            }
        }
    }
}
