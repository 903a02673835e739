/*
 * Asset of battle prefab references, loaded from Resources on first access and cached in a static
 * field.
 */
using UnityEngine;

public class BattleResources : ScriptableObject
{
    public Transform hero;
    public Transform monster;
    public Transform heroNpc;
    public Transform summon;
    public Transform crate;
    public Transform icePellets;

    private static BattleResources mInstance;

    public static BattleResources instance
    {
        get
        {
            // If the load finds nothing, the field stays null and the next access tries again.
            if (mInstance == null)
            {
                mInstance = Resources.Load<BattleResources>("Prefabs/UI/BattleUI/BattleResources");
            }

            return mInstance;
        }
    }
}
