/*
 * Mirrors the pull circle controller for push circles. Setup creates count hidden copies of the
 * push circle prefab from Resources, sets each up with the controller's data, and registers them.
 * Each round, every circle is shown on its own random draw below factor.
 */
using UnityEngine;
using System.Collections.Generic;

public class Props_PushCircleController : Props {

    private float factor;
	private List<Props_PushCircle> props;

    public override void setup(PropsServerData propsData)
    {
        base.setup(propsData);

        int count = this.getIntParam(KEY_count, 0);

        // The factor defaults to 0, so a missing parameter leaves circles hidden for any draw of 0
        // or more.
        this.factor = this.getFloatParam(KEY_factor, 0);

        this.props = new List<Props_PushCircle>();

        Props_PushCircle tp = null;
        
        for (int i = 0; i < count; i++) {
            
            tp = getPrefab("Props_PushCircle").GetComponent<Props_PushCircle>();
            tp.setup(propsData);
            tp.transform.SetParent(this.transform);
            // Adding to the shared prop list lets the scene's prop handling reach these circles as
            // well as this controller.
            tempSceneController.propsController.propsList.Add(tp);
			this.props.Add(tp);
            tp.gameObject.SetActive(false);
        }//loop .. i

        tempSceneController.pushCicleController = this;

    }//setup()

    public GameObject getPrefab(string prefab) {
        return (GameObject)Instantiate(Resources.Load<GameObject>("Props/CoinObject/" + prefab));
    }
   
    public override void startRound()
    {
        this.RandPushCircle();
    }

    public void RandPushCircle() {

		foreach (Props_PushCircle p in this.props) {
			// Each circle draws separately, so with three circles any number from none to all
			// three may appear; already shown circles are never hidden here.
			if (tempSceneController.getRandomValue() < this.factor) {
				p.show();
			}
		}
    }//RandPushCircle()

  
}//Props_PushCircleController
