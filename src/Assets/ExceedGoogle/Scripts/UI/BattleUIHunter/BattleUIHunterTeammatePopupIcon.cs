/*
 * Shows one teammate hero's battle state in the hunter teammate popup. `setup` runs once per hero
 * to pick its portrait, element icon and SP bar sprite from cached resources. `update` is then
 * called repeatedly with the live hero to redraw the SP, HP, hit-count and bug bars, the death
 * icon and up to four status icons. The status icon pool grows by cloning its first entry, so that
 * entry must exist in the prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class BattleUIHunterTeammatePopupIcon : MonoBehaviour
{
	public Transform spBar;
	public Image spBarImage;
	public Image iconImage;
	public GameObject dieIcon;
	public Transform hpBar;
	public Transform hitCountBar;
	public Transform bug1;
	public Transform bug2;
	public Image elementIcon;
	public List<Image> statusIconList;
	
	public void setup(BattleHeroServerData data)
	{
		iconImage.sprite = TempSceneController.GetInstance().battleCache.heroIconCache.GetSprite((int)data.cardNo);
		elementIcon.sprite = UIResource.GetElementIconSprite(data.element);
		// The SP bar sprite comes from the first main battle hero icon's list, indexed by element
		// minus one; for example, element 1 uses entry 0.
		spBarImage.sprite = BattleUIController.getInstance().battleHeroIconList[0].spBarList[(int)data.element - 1];
	}
	
	public void update(Heros hero)
	{
		if(hero==null)return;	
		
		// SP fill is shown by rotation: full SP gives 0 degrees and empty SP gives 180 degrees, so
		// half SP rotates the bar 90 degrees.
		float percentSP = ((float)hero.mSuperSkillControl.currentSP) / ((float)hero.mSuperSkillControl.maxSP);
		spBar.localRotation = Quaternion.Euler(new Vector3(0,0,180 * (1-percentSP)));		
		dieIcon.SetActive(hero.isDie());
		hpBar.localScale = new Vector3((float)hero.hP / (float)hero.maxHP,1,1);
		// A hit count of 30 fills the bar completely, and 15 fills it halfway.
		hitCountBar.localScale = new Vector3(hero.hitCount / 30f,1,1);
		if (hero.mFPBug > 0.0f) {
			bug1.gameObject.SetActive(true);
			bug2.gameObject.SetActive(true);
			// The bug fraction is taken from max HP. For example, mFPBug 25 and maxHP 100 give
			// bug1 a scale of 0.75 and bug2 a scale of 1/0.75, about 1.33.
			float scale = ((float)(1 - (float)((float)hero.mFPBug / (float)hero.maxHP)));
			bug1.localScale = new Vector3(scale,1,1);
			bug2.localScale = new Vector3(1 / scale,1,1);
		} else {
			bug1.gameObject.SetActive(false);
			bug2.gameObject.SetActive(false);
		}
		
		// Every pooled icon is hidden first, so icons left over from a longer previous status list
		// disappear.
		for (int i = 0; i < statusIconList.Count; i++) {
			statusIconList[i].gameObject.SetActive(false);
		}		
		
		if(hero.statusList!=null)
		{
			for(int i=0;i<hero.statusList.Count;i++)
			{
				// At most four statuses are drawn; any further entries in statusList are ignored.
				if(i>=4)break;				
				if(i>=statusIconList.Count)
				{
					// The pool is too short, so the first icon is cloned under the same parent
					// with the same scale and kept for later updates.
					Image newImage = UnityEngine.Object.Instantiate(statusIconList[0]) as Image;
					newImage.transform.SetParent(statusIconList[0].transform.parent);
					newImage.transform.localScale = statusIconList[0].transform.localScale;
					statusIconList.Add(newImage);
				}
				// Icons sit 45.4 units apart starting at x = -68, so the fourth icon (i = 3) is at
				// 68.2.
				statusIconList[i].transform.localPosition = new Vector3(-68 + (i * 45.4f),0,0);	
				statusIconList[i].gameObject.SetActive(true);

				// Marking icons encode element and level in the sprite path. If the status is
				// neither marking subtype, both stay 0.
				if(hero.statusList[i].theStatus == CoinsStatus.status.Marking )
				{
					int level = 0;
					int element = 0;
					if (hero.statusList[i] is MonsterStatusMarking) {
						level = (hero.statusList[i] as MonsterStatusMarking).level;
						element = (int)(hero.statusList[i] as MonsterStatusMarking).curElement;
					}
					else if(hero.statusList[i] is StatusMarking)
					{
						level = (hero.statusList[i] as StatusMarking).level;
						element = (int)(hero.statusList[i] as StatusMarking).curElement;
					}
					
					// For example, status value 5, element 2 and level 1 load
					// "CoinsStatus/status_5_2_1".
					statusIconList[i].sprite = Common.LoadSprite("CoinsStatus/status_" + (int)hero.statusList[i].theStatus+"_"+element+"_"+level);
					
				}
				else if(hero.statusList[i].theStatus == CoinsStatus.status.ElementDamageDown )
				{
					int element = 0;
					if (hero.statusList[i] is MonsterStatusElementDeduction) {
						element = (int)(hero.statusList[i] as MonsterStatusElementDeduction).element;
					}
					else if(hero.statusList[i] is StatusElementDeduction)
					{
						element = (int)(hero.statusList[i] as StatusElementDeduction).element;
					}
					
					// Element damage-down icons add only the element; other statuses use the bare
					// status number.
					statusIconList[i].sprite = Common.LoadSprite("CoinsStatus/status_" + (int)hero.statusList[i].theStatus+"_"+element);
				}
				else 
				{
					statusIconList[i].sprite = Common.LoadSprite("CoinsStatus/status_" + (int)hero.statusList[i].theStatus);
				}
			}
		}
	}
	
}
