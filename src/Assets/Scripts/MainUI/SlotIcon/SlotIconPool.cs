/*
 * Keeps a lazily created, inactive singleton that recycles SlotIcon objects and caches hero and
 * equipment textures by ID. Load reuses a cached icon when one is still alive; otherwise it clones
 * a hidden template under the pool. Unload reparents icons back under the pool, caching up to 40
 * and destroying the rest. ClearCache drops every cached icon and texture and can optionally ask
 * Unity to unload unused assets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SlotIconPool : iMono
{
    /// <summary>
    /// The pool object is deactivated on creation, so icons that Unload parents under it stay
    /// hidden while cached.
    /// </summary>
    private static SlotIconPool _instance
    {
        get
        {
            if (__instance == null)
            {
                __instance = CreateGameObject<SlotIconPool>("[SlotIconPool]");
                __instance.gameObject.SetActive(false);
            }
            return __instance;
        }
    }
    private static SlotIconPool __instance = null;

    private List<SlotIcon> cachedSlotIcons = new List<SlotIcon>();
    private int id = 0;

    private Dictionary<int, Texture2D> cachedHeroIconTextures = new Dictionary<int, Texture2D>();
    private Dictionary<int, Texture2D> cachedEquipmentTextures = new Dictionary<int, Texture2D>();

    private GameObject tempSlotIconGO = null;

    public static SlotIcon Load()
    {
        return _instance._Load();
    }

    public static void Unload(SlotIcon slotIcon)
    {
        _instance._Unload(slotIcon);
    }

    private SlotIcon _Load()
    {
        // Destroyed icons compare equal to null in Unity, so they are purged before one is reused.
        cachedSlotIcons.RemoveAll(x => x == null);
        if (cachedSlotIcons.Count > 0)
        {
            SlotIcon slotIcon = cachedSlotIcons.Find(x => x != null);
            cachedSlotIcons.Remove(slotIcon);
            return slotIcon;
        }
        else
        {

            // A template copy of the configured prefab is made once under the inactive pool, and
            // new icons are cloned from that instance rather than from the prefab.
            if (tempSlotIconGO == null)
            {
                tempSlotIconGO = InstantiateAt<SlotIcon>(MainUIConfig.GetInstance().slotIcon_GO, rectTransform, false).gameObject;
            }

            SlotIcon newSlotIcon = InstantiateAt<SlotIcon>(tempSlotIconGO != null ? tempSlotIconGO : MainUIConfig.GetInstance().slotIcon_GO, rectTransform, false);
            // The counter only grows, so the first new icon is named Slot Icon #1 and names are
            // not reused after recycling.
            newSlotIcon.name = "Slot Icon #" + (++id);
            return newSlotIcon;
        }
    }

    private void _Unload(SlotIcon slotIcon)
    {
        if (slotIcon == null) { return; }

        slotIcon.transform.SetParent(transform);
        // At most 40 icons are kept; any icon unloaded while the cache already holds 40 is
        // destroyed.
        if (cachedSlotIcons.Count < 40)
        {
            cachedSlotIcons.Add(slotIcon);
        }
        else
        {
            slotIcon.Destroy();
        }

    }

    public static Texture2D GetHeroIconTexture(UIHeroData heroData)
    {
        // Null data or a negative card ID returns null without touching the cache. A loaded
        // texture stays cached by card ID until ClearCache runs.
        if (heroData == null || heroData.cardID < 0) { return null; }

        if (!_instance.cachedHeroIconTextures.ContainsKey(heroData.cardID))
        {
            _instance.cachedHeroIconTextures[heroData.cardID] = heroData.GetSpriteAsset(UIHeroData.AssetType.SLOT_ICON).LoadTexture();
            return _instance.cachedHeroIconTextures[heroData.cardID];
        }
        else
        {
            return _instance.cachedHeroIconTextures[heroData.cardID];
        }

    }

    public static Texture2D GetEquipmentTexture(UIEquipmentData equipmentData)
    {
        if (equipmentData == null || equipmentData.equipmentID < 0) { return null; }

        if (!_instance.cachedEquipmentTextures.ContainsKey(equipmentData.equipmentID))
        {
            _instance.cachedEquipmentTextures[equipmentData.equipmentID] = equipmentData.GetSpriteAsset().LoadTexture();
            return _instance.cachedEquipmentTextures[equipmentData.equipmentID];
        }
        else
        {
            return _instance.cachedEquipmentTextures[equipmentData.equipmentID];
        }
    }

    public static void ClearCache(bool shouldUnloadResource)
    {
        // Cached icons are destroyed, but icons currently handed out and the texture objects
        // themselves are not; the dictionaries are only replaced.
        foreach (SlotIcon cachedIcon in _instance.cachedSlotIcons)
        {
            if (cachedIcon != null) { cachedIcon.Destroy(); }
        }
        _instance.cachedSlotIcons = new List<SlotIcon>();
        _instance.cachedHeroIconTextures = new Dictionary<int, Texture2D>();
        _instance.cachedEquipmentTextures = new Dictionary<int, Texture2D>();

        // Resources.UnloadUnusedAssets can then release textures that the dropped caches no longer
        // reference.
        if (shouldUnloadResource)
        {
            Resources.UnloadUnusedAssets();
        }
    }


}
