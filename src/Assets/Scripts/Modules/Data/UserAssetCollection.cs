/*
 * Collects user assets and, when grouping is on, merges a matching asset into the existing entry
 * by adding its quantity. Each constructor fills the list through AddAsset. The sources are raw
 * assets, reward data, or a match result. AddAsset asks FindIndex for an entry with the same type
 * and id, plus the same level unless shouldGroupIgnoreLevel is set. GetAssets filters the stored
 * list by group. SetTitle and SetDescription return the collection so they can be chained after
 * construction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UserAssetCollection
{
    public enum AssetGroup
    {
        ALL,
        HERO,
        EQUIPMENT,
        ITEM
    }

    public List<UserAsset> userAssets = new List<UserAsset>();
    /// <summary>
    /// When true, FindIndex matches heroes and equipment by id alone, and AddAsset stores each new
    /// entry with its second value reset, so all levels of one id fold into a single entry.
    /// </summary>
    public bool shouldGroupIgnoreLevel;

    public bool haveAssets {
        get {
            return this.userAssets.Count > 0;
        }
    }

    public string collectionTitle { get; private set; }
    public string collectionDescription { get; private set; }

    public UIBattleResult_Data.ExpData expData { get; private set; }
    /// <summary>
    /// Null unless the match-result constructor saw an experience change.
    /// </summary>
    public bool haveExpData { get { return this.expData != null; } }

    public UserAssetCollection(bool shouldGroupIgnoreLevel = false)
    {
        this.shouldGroupIgnoreLevel = shouldGroupIgnoreLevel;
    }

    public UserAssetCollection(List<UserAsset> _userAssets, bool shouldGroupIgnoreLevel = false)
    {
        this.shouldGroupIgnoreLevel = shouldGroupIgnoreLevel;
        foreach (var asset in _userAssets)
        {
            AddAsset(asset, true);
        }
    }

    public UserAssetCollection(List<UIRewardData> _rewardDatas, bool shouldGroupIgnoreLevel = false)
    {
        this.shouldGroupIgnoreLevel = shouldGroupIgnoreLevel;
        foreach (var reward in _rewardDatas)
        {
            AddAsset(reward, true);
        }
    }

    /// <summary>
    /// This constructor never sets shouldGroupIgnoreLevel, so it stays false and heroes and
    /// equipment merge only when id and level both match; passing shouldGroup false keeps cards,
    /// equipment, bases and titles as separate entries, while wallet amounts are still grouped.
    /// </summary>
    public UserAssetCollection(MatchResultReturnServerData matchResultReturnServerData, bool shouldGroup = true)
    {
        foreach (KeyValuePair<MainUIConfig.WalletData, int> dataPair in matchResultReturnServerData.wallets)
        {
            // Goes through AssignFromResultServerData, which drops amounts of zero or less.
            this.AssignFromResultServerData(dataPair.Key.userAssetType, dataPair.Value);
        }

        if (matchResultReturnServerData.cards != null)
        {
            foreach (var c in matchResultReturnServerData.cards)
            {
                this.AddAsset(new UserAsset(UserAsset.Type.HERO, new long[] { c.cardID, c.level, 1}), shouldGroup);
            }
        }

        if (matchResultReturnServerData.equipments != null)
        {
            foreach (var e in matchResultReturnServerData.equipments)
            {
                this.AddAsset(new UserAsset(UserAsset.Type.EQUIP, new long[] { e.equipmentID, e.level, 1 }), shouldGroup);
            }
        }

        if (matchResultReturnServerData.bases != null)
        {
            foreach (var b in matchResultReturnServerData.bases)
            {
                this.AddAsset(new UserAsset(UserAsset.Type.BASE, new long[] { b.baseID }), shouldGroup);
            }
        }

        if (matchResultReturnServerData.titles != null)
        {
            foreach (var t in matchResultReturnServerData.titles)
            {
                this.AddAsset(new UserAsset(UserAsset.Type.TITLE, new long[] { t.titleID }), shouldGroup);
            }
        }

        // An unchanged experience total leaves expData null and haveExpData false.
        if (matchResultReturnServerData.user != null && matchResultReturnServerData.user.fromExp != matchResultReturnServerData.user.toExp)
        {
            this.expData = new UIBattleResult_Data.ExpData(matchResultReturnServerData);
        }
    }

    public UserAssetCollection SetTitle(string collectionTitle)
    {
        // Stores the translated text, not the key passed in.
        this.collectionTitle = Translate.T(collectionTitle);
        return this;
    }

    public UserAssetCollection SetDescription(string collectionDescription)
    {
        this.collectionDescription = Translate.T(collectionDescription);
        return this;
    }

    public void AddAsset(UserAsset _userAsset, bool shouldGroup = true)
    {
        // Assets of type UNKNOWN are dropped without notice.
        if (_userAsset.type != UserAsset.Type.UNKNOWN)
        {
            _userAsset = new UserAsset(_userAsset);
            if (shouldGroup)
            {
                var userAssetIndex = FindIndex(_userAsset);

                if (userAssetIndex >= 0)
                {
                    // A match absorbs the quantity; an asset without a quantity changes nothing
                    // and is not added either.
                    if (_userAsset.haveQuantity) this.userAssets[userAssetIndex].AddQuantity(_userAsset.quantity);
                }
                else {

                    // With level ignored, the second value of the stored entry is reset to 1 for
                    // heroes and 0 for every other type, so a hero built from {value1, 4, value3}
                    // is kept as {value1, 1, value3}.
                    if(this.shouldGroupIgnoreLevel && _userAsset.type == UserAsset.Type.HERO)
                    {
                        this.userAssets.Add(new UserAsset(_userAsset.type, new long[] { _userAsset.value1, 1, _userAsset.value3 }));
                    } else if (this.shouldGroupIgnoreLevel)
                    {
                        this.userAssets.Add(new UserAsset(_userAsset.type, new long[] { _userAsset.value1, 0, _userAsset.value3 }));
                    } else
                    {
                        this.userAssets.Add(_userAsset);
                    }
                }
            } else this.userAssets.Add(_userAsset);
        }
    }

    /// <summary>
    /// ALL hands back the live list, so a caller's edits change the collection; the other groups
    /// return new filtered lists, and ITEM covers every type that is neither HERO nor EQUIP,
    /// including bases and titles.
    /// </summary>
    public List<UserAsset> GetAssets(AssetGroup assetGroup = AssetGroup.ALL)
    {
        if (this.userAssets != null) switch (assetGroup)
            {
                case AssetGroup.ALL:
                    return this.userAssets;
                case AssetGroup.EQUIPMENT:
                    return userAssets.FindAll(x => x.type == UserAsset.Type.EQUIP);
                case AssetGroup.HERO:
                    return userAssets.FindAll(x => x.type == UserAsset.Type.HERO);
                case AssetGroup.ITEM:
                    return userAssets.FindAll(x => x.type != UserAsset.Type.EQUIP && x.type != UserAsset.Type.HERO);
            }
        return new List<UserAsset>();
    }

    /// <summary>
    /// Returns the index of the first matching entry, or -1 when none matches.
    /// </summary>
    private int FindIndex(UserAsset _userAsset)
    {
        var itemIndex = -1;

        if (_userAsset.type == UserAsset.Type.HERO)
        {
            if (this.shouldGroupIgnoreLevel)
            {
                itemIndex = this.userAssets.FindIndex(x => x.type == _userAsset.type && x.hero.cardID == _userAsset.hero.cardID);
            } else
            {
                itemIndex = this.userAssets.FindIndex(x => x.type == _userAsset.type && x.hero.cardID == _userAsset.hero.cardID && x.hero.level == _userAsset.hero.level);
            }
            
        }
        else if (_userAsset.type == UserAsset.Type.EQUIP)
        {
            if (this.shouldGroupIgnoreLevel)
            {
                itemIndex = this.userAssets.FindIndex(x => x.type == _userAsset.type && x.equip.equipmentID == _userAsset.equip.equipmentID);
            } else
            {
                itemIndex = this.userAssets.FindIndex(x => x.type == _userAsset.type && x.equip.equipmentID == _userAsset.equip.equipmentID && x.equip.level == _userAsset.equip.level);
            }
            
        }
        else if (_userAsset.type == UserAsset.Type.BASE)
        {
            itemIndex = this.userAssets.FindIndex(x => x.type == _userAsset.type && x.baseData.baseID == _userAsset.baseData.baseID);
        }
        else if (_userAsset.type == UserAsset.Type.TITLE)
        {
            itemIndex = this.userAssets.FindIndex(x => x.type == _userAsset.type && x.titleData.titleID == _userAsset.titleData.titleID);
        }
        else
            itemIndex = this.userAssets.FindIndex(x => x.type == _userAsset.type);
        return itemIndex;
    }

    private void AssignFromResultServerData(UserAsset.Type assetType, int value)
    {
        // A zero or negative amount adds no entry.
        if (value > 0)
        {
            this.AddAsset(new UserAsset(assetType, new long[] { value }), true);
        }
    }

    /// <summary>
    /// Declared with new, so it hides object.ToString and runs only when called through a
    /// UserAssetCollection reference; each asset's full title goes on its own line inside the gift
    /// message format.
    /// </summary>
    public new string ToString()
    {
        string val = string.Empty;
        foreach (var asset in userAssets)
        {
            val += "\n" + asset.titleFull;
        }
        return string.Format(StringDefine.GIFT_MESSAGE, val);
    }
}
