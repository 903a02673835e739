/*
 * Drives the shop NPC speech bubble. setup takes the lines, the portrait id and the position, then
 * shows a first line after half a second. changeText picks a random line other than the current
 * one, and setText hides the bubble and starts a coroutine that waits, writes the text, reveals
 * the bubble and replays its animation. Tapping the bubble button picks another line.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIShopDialogue : MainUI {
    
    public Text npcNameLabel;
    public Text npcDialogueText;
    public Image npcImage;

    public tk2dButton button;
    public GameObject npc;
    
    public Animation anim;

    private List<string> npcTextList;

    /// <summary>
    /// Starts at -1 so that the first pick can never equal it and the loop in changeText exits.
    /// </summary>
    private int index = -1;
    private string toText;

    protected override void Awake () {
        base.Awake ();
        
        button.viewCamera = uIController.mCamera;
    }

    public override void Show() {

    }

    public override void Hide () {

    }

    public void setup (List<string> npcTextList, int npcId, Vector3 pos) {
        this.npcTextList = npcTextList;
        npcImage.sprite = UIResource.GetHeroProfilePicSprite(npcId);
        npcImage.SetNativeSize ();
        npcImage.transform.localPosition = pos;
        changeText (0.5f);
    }

    public void onTouchTextButton(tk2dButton sender) {
        if (sender.touchEvent == tk2dButton.ButtonTouchEvent.Click) {
            changeText ();
        }
    }

    public void changeText(float delay = 0) {
        int i = index;
        while (i == index) {
            // The modulo keeps i below Count even when Random.value returns exactly 1; with Count
            // 3 that gives 3 % 3 = 0.
            i = (int)(UnityEngine.Random.value * npcTextList.Count) % npcTextList.Count;
        }
        index = i;

        setText (npcTextList[index], delay);
    }

    public void hideNpc () {
        npc.SetActive (false);
    }

    public void showNpc () {
        npc.SetActive (true);
    }

    public void setText(string text, float delay = 0) {
        anim.gameObject.SetActive (false);
        toText = text;
        // The coroutine is started by name, so the name must match _setText; the bubble stays
        // hidden during the delay.
        StartCoroutine ("_setText", delay);
    }

    private IEnumerator _setText(float delay = 0) {
        yield return new WaitForSeconds (delay);
        anim.gameObject.SetActive (true);
        npcDialogueText.text = toText;
        anim.Stop ();
        anim.Play ("shopBubble");
    }
}
