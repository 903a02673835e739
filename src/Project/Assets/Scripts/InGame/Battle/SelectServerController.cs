/*
 * Moves to a scene for each of three server choices through the UI controller singleton. The real
 * and local choices open the register screen, while the virtual choice goes straight to the battle
 * screen.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SelectServerController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

     void ConnectRealServer()   
    {
         UIController.getInstance().GotoScene(ScreenId.REGISTER_SCREEN);
    }

    void ConnectVirtualServer()
    {
        UIController.getInstance().GotoScene(ScreenId.BATTLE_SCREEN);
    }
    void ConnectLocalServer()
    {
        UIController.getInstance().GotoScene(ScreenId.REGISTER_SCREEN);
    }
}
