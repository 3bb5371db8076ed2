
/// <summary>
/// The game's pop-up menu of actions on another player (team, friend, private chat); NGUI's
/// UIPopupList under the game's own name.
/// </summary>
public class MyUIPopupList : UIPopupList
{
}
