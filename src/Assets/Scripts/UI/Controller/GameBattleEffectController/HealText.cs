/*
 * Floats this object upward and then removes it. Start builds a legacy 0.9-second clip that raises
 * y by 3, keeps x and pins z at -50. It plays the clip on the object's Animation component and
 * destroys the object when the clip ends.
 */
using UnityEngine;

public class HealText : MonoBehaviour {
    void Start () {
        AnimationCurve curveY = new AnimationCurve();
        curveY.AddKey(0, transform.position.y);
        curveY.AddKey(0.9f, transform.position.y + 3);

        AnimationCurve curveX = new AnimationCurve();
        curveX.AddKey(0, transform.position.x);
        curveX.AddKey(0.9f, transform.position.x);

        AnimationCurve curveZ = new AnimationCurve();
        curveZ.AddKey(0, -50);
        curveZ.AddKey(0.9f, -50);

        AnimationClip clip = new AnimationClip();
        clip.legacy = true;

        clip.SetCurve("", typeof(Transform), "localPosition.x", curveX);
        clip.SetCurve("", typeof(Transform), "localPosition.y", curveY);
        clip.SetCurve("", typeof(Transform), "localPosition.z", curveZ);
        clip.name = "GG";

        // An Animation component must already be on this object.
        GetComponent<Animation>().AddClip(clip, "GG");
        GetComponent<Animation>().Play("GG");

        Destroy(gameObject, 0.9f);
    }
}
