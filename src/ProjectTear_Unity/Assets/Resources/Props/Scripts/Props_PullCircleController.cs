/*
 * Builds a pool of hidden pull circles at setup and, at the start of each round, shows each one on
 * its own random draw against factor. The pool size and factor come from the prop's parameters.
 * Each circle is also registered in the scene's prop list, and the controller registers itself on
 * the scene controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class Props_PullCircleController : Props {


    private float factor;
    private List<Props_PullCircle> props;


    public override void setup(PropsServerData propsData)
    {
        base.setup(propsData);

        int count = this.getIntParam(KEY_count, 0);

        this.factor = this.getFloatParam(KEY_factor, 0);

        this.props = new List<Props_PullCircle>();

        Props_PullCircle tp = null;

        for (int i = 0; i < count; i++) {
            
            tp = getPrefab("Props_PullCircle").GetComponent<Props_PullCircle>();
            // Each circle gets the controller's own prop data, so all circles share its
            // parameters.
            tp.setup(propsData);
            tp.transform.SetParent(this.transform);
            tempSceneController.propsController.propsList.Add(tp);
            this.props.Add(tp);
            // Circles start inactive; only show brings them into play.
            tp.gameObject.SetActive(false);
        }//loop .. i

        tempSceneController.pullCicleController = this;

    }//setup()

    public GameObject getPrefab(string prefab) {
        return (GameObject)Instantiate(Resources.Load<GameObject>("Props/CoinObject/" + prefab));
    }
   
    public override void startRound()
    {
        this.RandPullCircle();
    }

    public void RandPullCircle() {

        foreach (Props_PullCircle p in this.props) {
            // With factor 0.3, a draw of 0.2 shows the circle and 0.5 leaves it as it is. Circles
            // are never hidden here, so one shown in an earlier round stays shown.
            if (tempSceneController.getRandomValue() < this.factor) {
                p.show();
            }
        }
    }//RandPullCircle()
}//Props_PullCircleController
