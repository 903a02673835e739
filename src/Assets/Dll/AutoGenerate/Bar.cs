/*
 * Stores a maximum and a current value for an Image-backed bar. Setting max recomputes
 * mCurrentDisplayScale as max divided by 100, so a max of 250 gives 2.5. Setting value stores it
 * and calls UpdateBar. Awake caches the Image.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class Bar : MonoBehaviour {
    private Image theBar;

    private float mMaxValue;

    public float max{
        get{ return mMaxValue; }
        set { mMaxValue = value; UpdateBarBase(); }
    }

    private float mCurrentValue;
    public float value{
        get{ return mCurrentValue; }
        set { mCurrentValue = value; UpdateBar();}
    }

    private float mCurrentDisplayScale;

    private float mSteps;
    private float mCurrentScale;
    private float mTargetScale;

    private void UpdateBarBase(){
        mCurrentDisplayScale = mMaxValue / 100.0f;
    }

    private void UpdateBar(){
    }

    void Awake() {
        theBar = gameObject.GetComponent<Image>();
    }

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
}
