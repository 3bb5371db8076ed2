// Stand-in for NGUI 2.x: base of every widget; holds colour, depth, pivot and material. Nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		Center
	}

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mDepth = 0;
	[SerializeField] Material mMat;
	[SerializeField] Texture mTex;

	Transform mTrans;
	bool mChanged = true;

	public Color color { get { return mColor; } set { mColor = value; MarkAsChanged(); } }

	public float alpha
	{
		get
		{
			return mColor.a;
		}
		set
		{
			Color c = mColor;
			c.a = value;
			color = c;
		}
	}

	public int depth { get { return mDepth; } set { mDepth = value; MarkAsChanged(); } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; MarkAsChanged(); } }

	public Material material { get { return mMat; } set { mMat = value; MarkAsChanged(); } }

	/// <summary>
	/// The material's texture; without a material the texture is kept on the widget.
	/// </summary>
	public Texture mainTexture
	{
		get
		{
			return (mMat != null) ? mMat.mainTexture : mTex;
		}
		set
		{
			if (mMat != null) mMat.mainTexture = value;
			else mTex = value;
			MarkAsChanged();
		}
	}

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// The widget's size in units of its transform's scale.
	/// </summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	public void MarkAsChanged ()
	{
		mChanged = true;
	}

	/// <summary>
	/// Pixel sizes come from the atlas and font, which the stand-in does not have: nothing changes.
	/// </summary>
	public virtual void MakePixelPerfect ()
	{
	}
}
