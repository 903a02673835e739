/*
 * Keeps reusable pools of battle effect and drop objects, reached through a static instance that
 * Awake assigns. SetUp fills each pool from prefabs held by SceneResources, creating one inactive
 * instance per pool. Each getter activates the first inactive entry, or instantiates a new one and
 * appends it when all are in use, so the pools grow but never shrink. An object returns to its
 * pool once it is deactivated, either by a caller through ReportSpEnd or reportDropEnd, or by the
 * End coroutine that the Play*Effect methods start. Play walks the effect's hierarchy and starts
 * every ParticleSystem it finds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Battle field UI camera.
/// </summary>
public class BattleFieldUICamera : MonoBehaviour {

	// Heroが出現したときのエフェクトとそのリスト
	Transform HeroSpawnPrefab;
	List<Transform> HeroSpawnList;
	/// <summary>
	/// Seconds that a spawn effect stays active before End hides it. The bomb and hero spawn
	/// effects both use this value.
	/// </summary>
	float HeroSpawnTime = 1f;
	/// <summary>
	/// Number of inactive instances SetUp creates for this pool; the pool grows beyond it on
	/// demand.
	/// </summary>
	int HeroSpawnPreloadCount = 1;
	
	// Heroが他のキャラクターを吹き飛ばしたときのエフェクトとそのリスト
	Transform HeroCollisionPrefab;
	List<Transform> HeroCollisionList;
	float HeroCollisionTime = 1f;
	int HeroCollisionPreloadCount = 1;
	
	// SoulPointが画面に表示されるエフェクト
	Transform HeroSpPrefab;
	List<Transform> HeroSpList;
	int HeroSpPreloadCount = 1;
	
	// コンボのエフェクト
	Transform ComboTrailPrefab;
	List<Transform> ComboTailList;
	int ComboTrailPreloadCount = 1;

	Transform dropSeedPrefab;
	Transform coinDropPrefab;
	Transform chestDropPrefab;
	List<Transform> dropSeedList;
	List<Transform> coinDropList;
	List<Transform> chestDropList;
	int dropPreloadCount = 1;

	/// <summary>
	/// Set in Awake, so GetInstance returns null until this component has awoken, and returns the
	/// most recently awoken instance if there are several.
	/// </summary>
	static BattleFieldUICamera me;
	public static BattleFieldUICamera GetInstance() {
		
		return me;
	}

	void Awake() {
		
		me = this;
		
		this.SetUp();
	}
	
	/// <summary>
	/// Calling this again replaces every list. Objects created earlier stay in the scene but are no
	/// longer handed out.
	/// </summary>
	public void SetUp() {
		SceneResources sceneResources = SceneResources.GetInstance();

		this.HeroSpawnPrefab = sceneResources.HeroSpawnPrefab;
		this.HeroCollisionPrefab = sceneResources.HeroCollisionPrefab;
		this.HeroSpPrefab = sceneResources.SoulPoint;
		this.ComboTrailPrefab = sceneResources.ComboTailPrefab;

		this.dropSeedPrefab = sceneResources.dropSeed;
		this.coinDropPrefab = sceneResources.coinDrop;
		this.chestDropPrefab = sceneResources.chestDrop;

		this.HeroSpawnList = new List<Transform> ();
		for (int i = 0; i < this.HeroSpawnPreloadCount; i++) {
			
			// Preloaded instances are created at the origin and deactivated at once, so the
			// getters see them as free.
			Transform e = Instantiate (this.HeroSpawnPrefab, new Vector3 (0, 0, 0), Quaternion.identity) as Transform;
			e.gameObject.SetActive (false);
			HeroSpawnList.Add (e);
		}
		
		this.HeroCollisionList = new List<Transform> ();
		for (int i = 0; i < this.HeroCollisionPreloadCount; i++) {
			
			Transform e = Instantiate (this.HeroCollisionPrefab, new Vector3 (0, 0, 0), Quaternion.identity) as Transform;
			e.gameObject.SetActive (false);
			HeroCollisionList.Add (e);
		}
		
		this.HeroSpList = new List<Transform> ();
		for (int i = 0; i < this.HeroSpPreloadCount; i++) {
			
			Transform e = Instantiate (this.HeroSpPrefab, new Vector3 (0, 0, 0), Quaternion.identity) as Transform;
			e.gameObject.SetActive (false);
			HeroSpList.Add (e);
		}
		
		this.ComboTailList = new List<Transform> ();
		for (int i = 0; i < this.ComboTrailPreloadCount; i++) {
			
			Transform e = Instantiate (this.ComboTrailPrefab, new Vector3 (0, 0, 0), Quaternion.identity) as Transform;
			e.gameObject.SetActive (false);
			ComboTailList.Add (e);
		}

		this.dropSeedList = new List<Transform> ();
		for (int i = 0; i < this.dropPreloadCount; i++) {
			
			Transform e = Instantiate (this.dropSeedPrefab, new Vector3 (0, 0, 0), Quaternion.identity) as Transform;
			e.gameObject.SetActive (false);
			this.dropSeedList.Add (e);
		}

		this.coinDropList = new List<Transform> ();
		for (int i = 0; i < this.dropPreloadCount; i++) {
			
			Transform e = Instantiate (this.coinDropPrefab, new Vector3 (0, 0, 0), Quaternion.identity) as Transform;
			e.gameObject.SetActive (false);
			this.coinDropList.Add (e);
		}

		this.chestDropList = new List<Transform> ();
		for (int i = 0; i < this.dropPreloadCount; i++) {
			
			Transform e = Instantiate (this.chestDropPrefab, new Vector3 (0, 0, 0), Quaternion.identity) as Transform;
			e.gameObject.SetActive (false);
			this.chestDropList.Add (e);
		}
	}
	
	/// <summary>
	/// Deactivating the object is all it takes to return it to HeroSpList.
	/// </summary>
	public void ReportSpEnd(GameObject sp) {
		
		sp.SetActive(false);
	}

	/// <summary>
	/// The coin and chest getters below follow the same pattern. The first inactive entry is
	/// activated and returned; otherwise a new instance is created and added to the list. Example:
	/// with one seed already in use, a second call instantiates a new seed and the list grows to
	/// two.
	/// </summary>
	public Transform GetDropSeed() {
		Transform seed = null;
		foreach (Transform s in this.dropSeedList) {
			if (!s.gameObject.activeSelf) {
				s.gameObject.SetActive (true);
				seed = s;
				break;
			}
		}
		if (seed == null) {
			seed = (Transform) Instantiate (this.dropSeedPrefab);
			this.dropSeedList.Add (seed);
		}
		return seed;
	}

	public Transform GetCoinDrop() {
		Transform coin = null;
		foreach (Transform s in this.coinDropList) {
			if (!s.gameObject.activeSelf) {
				s.gameObject.SetActive (true);
				coin = s;
				break;
			}
		}
		if (coin == null) {
			coin = (Transform) Instantiate (this.coinDropPrefab);
			this.coinDropList.Add (coin);
		}
		return coin;
	}

	public Transform GetChestDrop() {
		Transform chest = null;
		foreach (Transform s in this.chestDropList) {
			if (!s.gameObject.activeSelf) {
				s.gameObject.SetActive (true);
				chest = s;
				break;
			}
		}
		if (chest == null) {
			chest = (Transform) Instantiate (this.chestDropPrefab);
			this.chestDropList.Add (chest);
		}
		return chest;
	}

	/// <summary>
	/// Used for any drop type, because each pool only checks activeSelf.
	/// </summary>
	public void reportDropEnd(GameObject obj) {
		obj.SetActive (false);
	}
	
	/// <summary>
	/// The pooled object is returned as its SoulPoint component, which is null if the prefab has
	/// none.
	/// </summary>
	public SoulPoint GetHeroSpEffect() {
		
		Transform sp = null;
		
		foreach (Transform item in this.HeroSpList) {
			
			if (!item.gameObject.activeSelf) {
				
				item.gameObject.SetActive(true);
				sp = item;
				break;
			}
		}

		if (sp == null) {
			
			sp = (Transform) Instantiate (this.HeroSpPrefab);
			HeroSpList.Add(sp);
		}
		
		return sp.GetComponent<SoulPoint>();
	}

	public Transform GetComboTailEffect() {
		
		Transform comboTail = null;
		
		foreach (Transform item in this.ComboTailList) {
			
			if (!item.gameObject.activeSelf) {
				

				item.gameObject.SetActive(true);
				comboTail = item;
				break;
			}
		}

		if (comboTail == null) {
			comboTail = (Transform) Instantiate (this.ComboTrailPrefab);
			ComboTailList.Add(comboTail);
		}
		
		return comboTail;
	}
	
	/// <summary>
	/// Shares HeroSpawnList, the prefab and the duration with PlayHeroSpawnEffect; only the sound
	/// differs.
	/// </summary>
	public void PlayBombSpawnEffect(Vector2 pos) {

		Transform thePP = null;
		
		foreach (Transform item in this.HeroSpawnList) {
			
			if (!item.gameObject.activeSelf) {

				item.gameObject.SetActive(true);
				
				thePP = item;
				break;
			}
		}
		
		// A reused entry is moved to pos, while a new one is created there. Either way z is -100.
		if(!thePP) {
			
			thePP = (Transform) Instantiate(this.HeroSpawnPrefab, new Vector3(pos.x, pos.y, -100), Quaternion.identity);
			HeroSpawnList.Add(thePP);
		} else {
			
			thePP.position = new Vector3(pos.x, pos.y, -100);
		}
		
		this.Play(thePP);		
		// The coroutine runs on this component, so it stops if this object is disabled, and the
		// effect then stays active and out of the pool.
		StartCoroutine(this.End(thePP, HeroSpawnTime));
		
		//spawnのときの音声を鳴らす
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Utilities/bomb_appear");
	}
	
	public void PlayHeroSpawnEffect(Vector2 pos) {
		
		Transform thePP = null;
		
		foreach (Transform item in this.HeroSpawnList) {
			
			if (!item.gameObject.activeSelf) {

				item.gameObject.SetActive(true);
				
				thePP = item;
				break;
			}
		}
		
		if(!thePP) {
			
			thePP = (Transform) Instantiate(this.HeroSpawnPrefab, new Vector3(pos.x, pos.y, -100), Quaternion.identity);
			HeroSpawnList.Add(thePP);
		} else {
			
			thePP.position = new Vector3(pos.x, pos.y, -100);
		}
		
		this.Play(thePP);		
		StartCoroutine(this.End(thePP, HeroSpawnTime));
		
		//spawnのときの音声を鳴らす
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_pop_up_from_ground");
	}
	
	/// <summary>
	/// Same flow as the spawn effects but on its own pool and duration, and with no sound.
	/// </summary>
	public void PlayHeroCollisionEffect(Vector2 pos) {
		
		Transform thePP = null;
		
		foreach (Transform item in this.HeroCollisionList) {
			
			if (!item.gameObject.activeSelf) {

				item.gameObject.SetActive(true);
				
				thePP = item;
				break;
			}
		}
		
		if(!thePP) {
			
			thePP = (Transform) Instantiate(this.HeroCollisionPrefab, new Vector3(pos.x, pos.y, -100), Quaternion.identity);
			HeroCollisionList.Add(thePP);
		} else {
			
			thePP.position = new Vector3(pos.x, pos.y, -100);
		}
		
		this.Play(thePP);		
		StartCoroutine(this.End(thePP, HeroCollisionTime));
	}
	
	public IEnumerator End(Transform thePP, float time) {
		
		yield return new WaitForSeconds (time);
		
		thePP.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Recurses depth-first through all children, so nested particle systems start together with
	/// the root's.
	/// </summary>
	public void Play(Transform thePP) {
		
		ParticleSystem ps = thePP.GetComponent<ParticleSystem>();
		
		if(ps) {
			
			ps.Play();
		}
		
		for (int i = 0; i < thePP.childCount; i++) {
			
			this.Play(thePP.GetChild(i));
		}
	}
}
