/// <summary>
/// Index into MyUI_SceneMgr.guidePrefabs: 0 button guide, 1 kid chat guide, then the arrows by
/// BaseUIGuide.ArrowDirection (1 + dir), the first of which (Up) is the plain arrow.
/// </summary>
public enum RalmeviaGuidePrefabName
{
    ButtonGuide = 0,
    KidChatGuide = 1,
    ArrowGuide = 2,
}
