// Stand-in for NGUI 2.x: the legacy sliced sprite, a UISprite of the Sliced type.
using UnityEngine;

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}
