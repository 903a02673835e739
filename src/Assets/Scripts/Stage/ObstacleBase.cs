using UnityEngine;

public class ObstacleBase : MonoBehaviour {

    protected Stage.PropsType mType;
    public Stage.PropsType type { get { return mType; } }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
