/*
 * Plays the lucky bag reveal. Show turns the server's card and equipment results into local hero
 * and equipment data and fills slots under the icon anchors. It then runs hi, which hides the
 * player info, shows the character, plays sounds and enables closing after about 3.2 seconds. Back
 * is ignored until then; after that it runs bye, which plays the farewell, restores the player
 * info, deactivates the page and calls the lucky bag page's buyReturn. Awake moves all particle
 * renderers to the TopUI sorting layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIShopLuckyBagPage : MainUI {

    public GameObject content;
    public GameObject charHi;
    public GameObject charBye;
    public List<Renderer> particleList;
    public List<GameObject> tailParticle;
    public List<GameObject> glowParticle;
    public GameObject tail;
    /// <summary>
    /// Element 0 is the template that is cloned when more slots are needed. The list only grows,
    /// and unused slots are hidden.
    /// </summary>
    public List<HeroSlot> heroSlotList;
    public List<EQSlot> eqSlotList;
    /// <summary>
    /// These anchors are shared by both kinds of slot. Heroes use the first nHero entries and
    /// equipment uses the ones after, so the list needs at least heroes plus equipment entries.
    /// </summary>
    public List<Transform> iconList;
    public GameObject okButton;

    private List<BagHeroes> heroList;
    private List<EquipmentsServerData> equipList;

    private MainUIController mainUIController;
    /// <summary>
    /// False from setup until hi finishes. onClickBack clears it before starting bye, so a second
    /// tap cannot start bye twice.
    /// </summary>
    private bool canClose;

    protected override void Awake () {
        base.Awake ();
        mainUIController = UIController.getInstance() as MainUIController;

        foreach (Renderer obj in particleList) {
            obj.sortingOrder = 100;
            obj.sortingLayerName = "TopUI";
        }

        foreach (GameObject obj in tailParticle) {
            // Tail particles get order 101 so they draw over the other effects, which use 100.
            obj.GetComponent<Renderer>().sortingOrder = 101;
            obj.GetComponent<Renderer>().sortingLayerName = "TopUI";
        }

        foreach (GameObject obj in glowParticle) {
            obj.GetComponent<Renderer>().sortingOrder = 100;
            obj.GetComponent<Renderer>().sortingLayerName = "TopUI";
        }
    }
    
    public void Show(List<CardsResultServerData> cards, List<EquipmentResultServerData> equips) {
        getData (cards, equips);
        setup ();
        StartCoroutine (hi());
    }
    
    public override void Hide () {
        gameObject.SetActive (false);
    }
    
    public override void onClickBack() {
        if (canClose) {
            canClose = false;
            StartCoroutine (bye());
        }
    }

    // ===============================

    private void getData(List<CardsResultServerData> cards, List<EquipmentResultServerData> equips) {
        // Rebuilt on each Show so results from an earlier bag do not carry over.
        heroList = new List<BagHeroes>();
        equipList = new List<EquipmentsServerData>();

        foreach (CardsResultServerData data in cards) {
            // Each result is resolved through ServerConnection into full card data by ID and
            // level.
            heroList.Add (ServerConnection.GetInstance().GetHeroCard((int)data.cardID, (int)data.level));
        }

        foreach (EquipmentResultServerData data in equips) {
            equipList.Add (ServerConnection.GetInstance().GetEquipByID((int)data.equipmentID, (int)data.level));
        }
    }

    private void setup() {
        int nHero = heroList.Count;
        int nEquip = equipList.Count;

        // Starts at the current count, so nothing is cloned when there are already enough slots.
        // With 2 slots and 5 heroes, 3 clones are made from element 0.
        for (int i = heroSlotList.Count; i < nHero; i++) {
            HeroSlot heroSlot = (HeroSlot) Instantiate (heroSlotList[0]);
            // A clone is placed under the template's parent first and is moved under its icon
            // anchor in the loop below.
            heroSlot.transform.SetParent (heroSlotList[0].transform.parent);

            heroSlotList.Add (heroSlot);
        }

        for (int i = eqSlotList.Count; i < nEquip; i++) {
            EQSlot eqSlot = (EQSlot) Instantiate (eqSlotList[0]);
            eqSlot.transform.SetParent (eqSlotList[0].transform.parent);

            eqSlotList.Add (eqSlot);
        }

        for (int i = 0; i < heroSlotList.Count; i++) {
            if (i < nHero) {
                heroSlotList[i].gameObject.SetActive (true);
                // Reparented to its anchor and reset to zero offset and unit scale, so its
                // position comes only from the anchor.
                heroSlotList[i].transform.SetParent (iconList[i]);
                heroSlotList[i].transform.localPosition = new Vector3 (0,0,0);
                heroSlotList[i].transform.localScale = new Vector3 (1,1,1);
                heroSlotList[i].charIcon.sprite = UIResource.GetHeroIconSprite(heroList[i].cardNo);
                heroSlotList[i].bg.sprite = UIResource.GetRankBgSprite(heroList[i].rarity);
                heroSlotList[i].starLabel.text = UIResource.getStarText(heroList[i].rarity);
            }
            else {
                heroSlotList[i].gameObject.SetActive (false);
            }
        }

        for (int i = 0; i < eqSlotList.Count; i++) {
            if (i < nEquip) {
                eqSlotList[i].gameObject.SetActive (true);
                // Equipment anchors follow the hero anchors. With 3 heroes, equipment 0 goes under
                // iconList[3].
                eqSlotList[i].transform.SetParent (iconList[i+nHero]);
                eqSlotList[i].transform.localPosition = new Vector3 (0,0,0);
                eqSlotList[i].transform.localScale = new Vector3 (1,1,1);

                eqSlotList[i].eqIcon.sprite = UIResource.GetEquipIconSprite((int)equipList[i].equipNo);
                eqSlotList[i].eqIcon.SetNativeSize ();
                eqSlotList[i].bg.sprite = UIResource.GetEQRankBgSprite((int) equipList[i].rarity);
                eqSlotList[i].setRankLabel (equipList[i]);

            }
            else {
                eqSlotList[i].gameObject.SetActive (false);
            }
        }

        // Every animated part is reset here so that hi starts from a hidden state, even after an
        // earlier reveal.
        canClose = false;
        okButton.SetActive (false);
        charHi.SetActive (false);
        tail.SetActive (false);
        charBye.SetActive (false);
    }

    private IEnumerator hi() {
        mainUIController.HidePlayerInfo();

        // Waits one frame before the first sound and the character appear.
        yield return 0;
        AudioController.Play ("Sounds/SFX Master/ogg/UI/Shop/kangaroo_pop_up");

        charHi.SetActive (true);

        yield return new WaitForSeconds (1.2f);
        tail.SetActive (true);
        AudioController.Play ("Sounds/SFX Master/ogg/UI/Shop/kangaroo_item_pop_up");
        // Closing unlocks 3.2 seconds after the character appears: 1.2 seconds before the tail,
        // then 2 more.
        yield return new WaitForSeconds (2f);
        canClose = true;
        okButton.SetActive (true);
    }

    private IEnumerator bye() {
        yield return 0;
        AudioController.Play ("Sounds/SFX Master/ogg/UI/Shop/kangaroo_byebye");
        charHi.SetActive (false);
        charBye.SetActive (true);
        yield return new WaitForSeconds (1f);
        AudioController.Play ("Sounds/SFX Master/ogg/UI/Shop/kangaroo_disappear");
        yield return new WaitForSeconds (0.5f);
        mainUIController.ShowPlayerInfo();

        // Hide only deactivates this object; buyReturn is called afterwards to signal that the
        // reveal has closed.
        Hide ();
        mainUIController.uIShopLuckyBag.buyReturn ();
    }
}
