using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Play the tween forward, reverse, or toggle based on its current state.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The numeric values are signs, so a direction can multiply a tween factor directly.
		/// Toggle is 0 and is resolved from the current state.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}

namespace AnimationOrTween
{
	/// <summary>
	/// Specify whether to disable the tweened object at the end of the tween based on forward/reverse state.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The values match Direction: the object is disabled once a tween in the matching
		/// direction ends.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}

namespace AnimationOrTween
{
	/// <summary>
	/// Specify whether to activate the tweened object at the start of the tween.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}

namespace AnimationOrTween
{
	/// <summary>
	/// Action taken by UIPlayTween component to initiate its tween.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// The True and False variants fire only on one edge of the hover, press, activate or
		/// select state. The plain variant fires on both edges.
		/// </summary>
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		OnPressTrue = 5,
		OnPressFalse = 6,
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}
