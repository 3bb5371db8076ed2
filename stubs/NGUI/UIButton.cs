// Stand-in for NGUI 2.x: the standard button, a UIButtonColor.
using UnityEngine;

public class UIButton : UIButtonColor
{
}
