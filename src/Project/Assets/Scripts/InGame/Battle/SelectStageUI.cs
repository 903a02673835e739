/*
 * Switches between a stage list panel and a confirmation panel, holding the chosen stage id until
 * Go stores it in GlobalData and opens the battle scene.
 */
using UnityEngine;


public class SelectStageUI : MonoBehaviour {
    public GameObject selectStageUI;
    public GameObject confirmStageUI;
    private int mStageId;
	// Use this for initialization
	void Start () 
    {
        selectStageUI.SetActive(true);
        confirmStageUI.SetActive(false);
	    mStageId = (int)GlobalData.GetInstance().currentStage;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void PlayStage(int stageId)
    {
        selectStageUI.SetActive(false);
        confirmStageUI.SetActive(true);
        mStageId = stageId;
    }
    /// <summary>
    /// Going back to the list keeps mStageId, so the last picked stage stays pending.
    /// </summary>
    public void CloseStageInfo()
    {
        selectStageUI.SetActive(true);
        confirmStageUI.SetActive(false);
    }
    public void Go()
    {
        GlobalData.GetInstance().currentStage = mStageId;
        UIController.getInstance().GotoScene(ScreenId.BATTLE_SCREEN);
    }
}
