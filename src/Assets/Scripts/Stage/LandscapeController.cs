/*
 * Stage registry for one landscape. Awake publishes the instance through GetInstance, and Start
 * walks the child hierarchy once to sort obstacles, spawn points, functional areas and items into
 * lists that the getters hand out. Each obstacle goes into the general list and, depending on its
 * type, also into the peace list or the battle list. Tile lookup turns a grid coordinate into a
 * name key, and that key's position in tileNameList selects the TileInfo. The lists stay empty
 * until Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class LandscapeController : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance whose Awake ran; it is null before any has.
    /// </summary>
    private static LandscapeController mInstance;

    [SerializeField]
    protected Vector2 mGridSize;
    public Vector2 gridSize { get { return mGridSize; } }

    [SerializeField]
    protected List<string> tileNameList;
    [SerializeField]
    protected List<TileInfo> tileInfoList;
    private Transform mT;

    private List<GameObject> obstacleList = new List<GameObject>();
    private List<GameObject> battleObstacleList = new List<GameObject>();
    private List<GameObject> peaceObstacleList = new List<GameObject>();
    private List<GameObject> spawnpointList = new List<GameObject>();
    private List<GameObject> fareaList = new List<GameObject>();
    private List<GameObject> itemsList = new List<GameObject>();

	void Awake ()
	{
        mInstance = this;
	}

    public static LandscapeController GetInstance()
    {
        return mInstance;
    }

    public Tile GetTileAtPosition(int x, int y)
    {
		// For example, (3, 7) becomes "3_7". Its index in tileNameList must match the TileInfo's
		// index in tileInfoList, because TileInfo.tileName is not consulted here.
		string searchString = x.ToString() + "_" + y.ToString();
		int index = tileNameList.IndexOf(searchString);

		if(index < 0){
			return null;
		}

		if(tileInfoList.Count <= index){
			return null;
		}

		// Returns the first tile in list order whose enabled flag is true, so when several tiles
		// share a cell the earliest enabled one wins. Returns null if none is enabled.
		List<Tile>  tileList = tileInfoList[index].tileList;
		if(tileList != null){
			foreach(Tile tile in tileList){
				if(tile.enabled){
					return tile;
				}
			}
			return null;
		}else{
			return null;
		}
    }

	public List<WinningConditionBase> GetWinningConditionList()
	{
		// Callers must expect null here, and also from GetStageEventList.
		return null;
	}

	public List<Vector2> GetSpawerCameraList()
	{
		return new List<Vector2>();
	}

	public List<int> GetStageEventList()
	{
		return null;
	}

	// Use this for initialization
	void Start () {
        mT = transform;

        obstacleList.Clear();
        spawnpointList.Clear();

        fareaList.Clear();
        itemsList.Clear();

        // GetComponentsInChildren includes the root itself and skips inactive objects. An object
        // that carries two ObstacleBase components is added twice.
        ObstacleBase[] items = mT.GetComponentsInChildren<ObstacleBase>();
        foreach (ObstacleBase item in items)
        {
            obstacleList.Add(item.gameObject);

            // Types other than peace and HP_OBJECT end up only in obstacleList.
            switch (item.type)
            {
                case Stage.PropsType.peace:
                    peaceObstacleList.Add(item.gameObject);
                    break;

                case Stage.PropsType.HP_OBJECT:
                    battleObstacleList.Add(item.gameObject);
                    break;
            }
        }


        Spawnpoint[] spawnpoints = mT.GetComponentsInChildren<Spawnpoint>();
        foreach (Spawnpoint spawnpoint in spawnpoints)
        {
            spawnpointList.Add(spawnpoint.gameObject);
        }


        FunctionalAreaBase[] fareas = mT.GetComponentsInChildren<FunctionalAreaBase>();
        foreach (FunctionalAreaBase farea in fareas)
        {
            fareaList.Add(farea.gameObject);
        }

        Item[] thisItems = mT.GetComponentsInChildren<Item>();
        foreach (Item item in thisItems)
        {
            itemsList.Add(item.gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// These getters return the live lists, not copies, so a change made by one caller is seen by
    /// every other caller.
    /// </summary>
    public List<GameObject> GetAllItemsGameObjects()
    {
        return itemsList;
    }

    public List<GameObject> GetAllSpawnPointGameObjects()
    {
        return spawnpointList;
    }

    public GameObject GetSpawnPointGameObjectAt(int index)
    {
        // Only the upper bound is checked. An index at or past Count returns null, while a
        // negative index makes the list indexer throw. The other At getters behave the same way.
        if (spawnpointList.Count <= index)
            return null;
        return spawnpointList[index];
    }

    public List<GameObject> GetAllObstacleGameObjects()
    {
        return obstacleList;
    }

    public GameObject GetObstacleGameObjectAt(int index)
    {
        if (obstacleList.Count <= index)
            return null;
        return obstacleList[index];
    }

    public List<GameObject> GetAllBattleObstacleGameObjects()
    {
        return battleObstacleList;
    }

    public GameObject GetBattleObstacleGameObjectAt(int index)
    {
        if (battleObstacleList.Count <= index)
            return null;
        return battleObstacleList[index];
    }

    public List<GameObject> GetAllPeaceObstacleGameObjects()
    {
        return peaceObstacleList;
    }

    public GameObject GetPeaceObstacleGameObjectAt(int index)
    {
        if (peaceObstacleList.Count <= index)
            return null;
        return peaceObstacleList[index];
    }

    public List<GameObject> GetAllFunctionalAreaGameObjects()
    {
        return fareaList;
    }

    public GameObject GetFunctionalAreaGameObjectAt(int index)
    {
        if (fareaList.Count <= index)
            return null;
        return fareaList[index];
    }
}
