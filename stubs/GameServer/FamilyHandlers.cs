// Stand-in for the game server (not rebuilt): the old home editor (family_GUI), ids 201-206.
using System.Text;

/// <summary>
/// family_Server prints each reply's bytes as UTF-8 text and decodes nothing, so every answer is one
/// line of plain text (no length prefix) that tells the home or the change.
/// </summary>
public partial class GameServer
{
    //building types family_One.prototypeTo3dBuild knows
    const int FamilyPrototypeCount = 14;

    partial void RegisterFamily()
    {
        handlers[201] = FamilyHomeInfo;
        handlers[202] = FamilyExpandHome;
        handlers[203] = FamilyBuild;
        handlers[204] = FamilyRemoveBuilding;
        handlers[205] = FamilyMoveBuilding;
        handlers[206] = FamilyUpgradeBuilding;
    }

    static void FamilyReply(Session session, int id, string text)
    {
        PacketWriter w = new PacketWriter();
        foreach (byte b in Encoding.UTF8.GetBytes(text))
        {
            w.Byte(b);
        }
        session.Reply(id, w, text);
    }

    static string FamilyDescribe(FamilyBuilding building)
    {
        return "building " + building.Id + " type " + building.PrototypeId + " at " + building.X + "," + building.Z
            + " ori " + building.Ori + " level " + building.Level;
    }

    //201 l roleId -> the home of that role (own or visited)
    void FamilyHomeInfo(Session session, PacketReader request)
    {
        long roleId = request.ReadLong();
        RoleState role = GetRole(roleId);
        if (role == null)
        {
            FamilyReply(session, 201, "home " + roleId + ": no such role");
            return;
        }
        StringBuilder text = new StringBuilder();
        text.Append("home " + roleId + " of " + role.Name + ": region " + role.FamilyRegion + ", " + role.FamilyBuildings.Count + " buildings");
        foreach (FamilyBuilding building in role.FamilyBuildings)
        {
            text.Append("; " + FamilyDescribe(building));
        }
        FamilyReply(session, 201, text.ToString());
    }

    //202 l roleId, i expandType -> the home one region larger
    void FamilyExpandHome(Session session, PacketReader request)
    {
        long roleId = request.ReadLong();
        request.ReadInt();
        RoleState role = session.Role;
        if (role == null || role.Id != roleId)
        {
            FamilyReply(session, 202, "expand refused: not your home");
            return;
        }
        if (role.FamilyRegion >= RoleState.FamilyMaxRegion)
        {
            FamilyReply(session, 202, "expand refused: region " + role.FamilyRegion + " is the largest");
            return;
        }
        role.FamilyRegion++;
        FamilyReply(session, 202, "expanded to region " + role.FamilyRegion);
    }

    //203 i prototypeId, i x, i z, b ori -> the new building with its id
    void FamilyBuild(Session session, PacketReader request)
    {
        int prototypeId = request.ReadInt();
        int x = request.ReadInt();
        int z = request.ReadInt();
        byte ori = (byte)request.ReadByte();
        RoleState role = session.Role;
        if (role == null)
        {
            FamilyReply(session, 203, "build refused: no role");
            return;
        }
        if (prototypeId < 0 || prototypeId >= FamilyPrototypeCount)
        {
            FamilyReply(session, 203, "build refused: no building type " + prototypeId);
            return;
        }
        FamilyBuilding building = new FamilyBuilding();
        building.Id = role.NextFamilyBuildingId++;
        building.PrototypeId = prototypeId;
        building.X = x;
        building.Z = z;
        building.Ori = ori;
        role.FamilyBuildings.Add(building);
        FamilyReply(session, 203, "built " + FamilyDescribe(building));
    }

    //204 l buildingId
    void FamilyRemoveBuilding(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        FamilyBuilding building = session.Role == null ? null : session.Role.FindFamilyBuilding(id);
        if (building == null)
        {
            FamilyReply(session, 204, "remove refused: no building " + id);
            return;
        }
        session.Role.FamilyBuildings.Remove(building);
        FamilyReply(session, 204, "removed building " + id);
    }

    //205 l buildingId, i x, i z, b ori
    void FamilyMoveBuilding(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        int x = request.ReadInt();
        int z = request.ReadInt();
        byte ori = (byte)request.ReadByte();
        FamilyBuilding building = session.Role == null ? null : session.Role.FindFamilyBuilding(id);
        if (building == null)
        {
            FamilyReply(session, 205, "move refused: no building " + id);
            return;
        }
        building.X = x;
        building.Z = z;
        building.Ori = ori;
        FamilyReply(session, 205, "moved " + FamilyDescribe(building));
    }

    //206 l buildingId
    void FamilyUpgradeBuilding(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        FamilyBuilding building = session.Role == null ? null : session.Role.FindFamilyBuilding(id);
        if (building == null)
        {
            FamilyReply(session, 206, "upgrade refused: no building " + id);
            return;
        }
        building.Level++;
        FamilyReply(session, 206, "upgraded " + FamilyDescribe(building));
    }
}
