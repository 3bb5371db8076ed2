// Stand-in for NGUI 2.x: the legacy filled sprite, a UISprite of the Filled type.
using UnityEngine;

public class UIFilledSprite : UISprite
{
	public override Type type { get { return Type.Filled; } }
}
