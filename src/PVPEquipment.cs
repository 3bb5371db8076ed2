using System.Collections.Generic;

/// <summary>
/// One piece of equipment worn by a player in the arena lists. The challenge list sends only
/// equipPos and equipId; the ranked list adds the strengthen count, the appended attributes and
/// the runes.
/// </summary>
public class PVPEquipment
{
	public int equipPos;
	public int equipId;
	public byte strengthCount;
	public List<Achattri> achattri = new List<Achattri>();
	public List<Fuwen> fuwen = new List<Fuwen>();
}
