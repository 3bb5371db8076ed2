/*
 * A visual effect that either shows itself for DestroyTime seconds through InvokeEffect or, when
 * IsAttach is set, flies toward the point fixed by SetTarget. On arrival it calls DoOnAttack on
 * the source's Battle_Obj and destroys itself.
 */
using UnityEngine;

public class Battle_Effect : MonoBehaviour 
{
    public float DestroyTime = 1.0f;

    public enum CreateAnchor
    {
        Bottom,
        Middle,
        Top,
    }

    public bool IsAttach = false;
    public float speed;

    public bool Qungong;

    public CreateAnchor createPos;

    Vector3 targetPos;
    Vector3 direction;
    GameObject src;

    Transform self;

    public void InvokeEffect()
    {
        EffectShow();
    }

    /// <summary>
    /// The target position is captured once here, so later movement of the target is not followed.
    /// selfPos should be where the effect starts, or the stored direction will not point at
    /// targetPos.
    /// </summary>
    public void SetTarget(GameObject src, Transform target, Vector3 selfPos)
    {
        this.src = src;
        this.targetPos = target.position;
        this.direction = Vector3.Normalize(targetPos - selfPos);
    }

	void Start () 
    {
        self = this.transform;
	}
	
	void Update () 
    {
        if (IsAttach)
        {
            float step = Time.deltaTime * speed;
            if (Vector3.Distance(self.position, targetPos) <= step)
                self.position = targetPos;
            else
                self.Translate(direction * step);
            // An arrival radius of 0.2 units; a step long enough to reach the target lands on it
            // instead of passing it.
            if (Vector3.Distance(self.position, targetPos) < 0.2f)
            {
                src.GetComponent<Battle_Obj>().DoOnAttack();
                IsAttach = false;
                Destroy(gameObject);
            }
        }
	}

    void EffectShow()
    {
        gameObject.SetActive(true);
        Destroy(this.transform.gameObject, DestroyTime);
    }
}
