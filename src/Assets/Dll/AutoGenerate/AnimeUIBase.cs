/*
 * Shows and hides UI through an Animator "enable" bool. Enabling activates the GameObject and
 * flips the bool only on a real change. Awake must fetch the Animator before setting enable, and
 * Start then applies mEnable to the object's active state.
 */
using UnityEngine;

[RequireComponent (typeof(Animator))]
public class AnimeUIBase : MonoBehaviour {
    public bool mEnable;

    protected Animator mAnimator;

    public virtual bool enable {
        get { return mEnable; }
        set {
            if(value) gameObject.SetActive(value);
            if (mEnable != value) {
                mAnimator.SetBool ("enable", value);
            }
            mEnable = value;
        }
    }

    public virtual void Awake () {
        mAnimator = gameObject.GetComponent<Animator> ();
        // Sets mEnable to false, so Start deactivates the object unless enable is set true between
        // Awake and Start.
        enable = false;
    }

    public virtual void Start () {
        SetActive ();
    }

    public virtual void SetActive () {
        gameObject.SetActive (mEnable);
    }
}
