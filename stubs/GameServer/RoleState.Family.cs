// Stand-in for the game server (not rebuilt): the old home editor's home of a role (family_*, ids 201-206).
using System.Collections.Generic;

/// <summary>
/// One building placed in the old home editor: its type (family_One.prototypeTo3dBuild, 0 farmland),
/// its grid cell, orientation (0 up, 1 down, 2 left, 3 right) and level.
/// </summary>
public class FamilyBuilding
{
    public long Id;
    public int PrototypeId;
    public int X;
    public int Z;
    public byte Ori;
    public int Level;
}

public partial class RoleState
{
    //home regions 1..5, as family_BuildingPay.checkBound knows them
    public const int FamilyMaxRegion = 5;

    public int FamilyRegion = 1;
    public List<FamilyBuilding> FamilyBuildings = new List<FamilyBuilding>();
    public long NextFamilyBuildingId = 1;

    public FamilyBuilding FindFamilyBuilding(long id)
    {
        foreach (FamilyBuilding building in FamilyBuildings)
        {
            if (building.Id == id)
            {
                return building;
            }
        }
        return null;
    }
}
