// Stand-in for NGUI 2.x: a widget showing a texture; material and mainTexture are on UIWidget.
using UnityEngine;

public class UITexture : UIWidget
{
}
