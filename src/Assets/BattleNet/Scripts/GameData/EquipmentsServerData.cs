/*
 * Holds one piece of equipment as received from the server. Parse turns a decoded MiniJSON
 * dictionary into an instance through the full constructor, and fills every absent key with a
 * zero, empty or false default. Numeric stats and IDs are kept as ObscuredInt from the CodeStage
 * anti-cheat library, which keeps their values encoded in memory. Properties declared as int
 * return them through ObscuredInt's implicit conversion. WriteData copies the state into an
 * EquipmentsServerDataData record and LoadData copies such a record back, using SkillServerData's
 * own WriteData and LoadData for the nested skill.
 */
using UnityEngine;
using System.Collections.Generic;

using MiniJSON;

using CodeStage.AntiCheat.ObscuredTypes;

public class EquipmentsServerData
{
	private ObscuredInt mEquipBagID          = new ObscuredInt();
	private ObscuredInt mEquipmentID         = new ObscuredInt();
	private ObscuredInt mEquipmentNo         = new ObscuredInt();
    private string mName;
    private string mDescription;
	private ObscuredInt mHp                  = new ObscuredInt();
	private ObscuredInt mDef                 = new ObscuredInt();
	private ObscuredInt mAtk                 = new ObscuredInt();
	private ObscuredInt mRcv                 = new ObscuredInt();
	/// <summary>
	/// Null when the server sends no skill; WriteData and LoadData both check for null before
	/// touching it.
	/// </summary>
	private SkillServerData mSkill           = null;
	private ObscuredInt mSellPrice           = new ObscuredInt();
	private ObscuredInt mResourceID          = new ObscuredInt();
	private ObscuredInt mType                = new ObscuredInt();
	private ObscuredInt mValue               = new ObscuredInt();
	/// <summary>
	/// Raw JSON text taken from the param key and stored as received; Parse reads only its wildcard
	/// entry, into mIsWildCard.
	/// </summary>
	private string mParam;
	private bool mIsFavourite;
	private bool mIsEquipped;
	private ObscuredInt mRarity              = new ObscuredInt();
	private ObscuredInt mLevel               = new ObscuredInt();
    private ObscuredInt mCritical            = new ObscuredInt();
    private ObscuredInt mTeamOrder           = new ObscuredInt();
    /// <summary>
    /// Stays DateTime.MinValue when the server object has no getDate key.
    /// </summary>
    private System.DateTime mGetDate; 
    private ObscuredInt mMinLevel            = new ObscuredInt();
	private ObscuredInt mMaxLevel            = new ObscuredInt();
	/// <summary>
	/// Neither constructor sets this; Parse assigns it afterwards from the hadEquip key, otherwise
	/// it stays false.
	/// </summary>
	private bool mHadEquip;
	private bool mIsWildCard;
    /// <summary>
    /// Empty for the default constructor; the full constructor replaces it with whatever list it is
    /// given.
    /// </summary>
    private List<int> mCards = new List<int>();
    /// <summary>
    /// Read from the same name and description keys as mName and mDescription, but passed through
    /// StringDefine.TranslateOriginal instead of StringDefine.Translate.
    /// </summary>
    private string mOrigName;
    private string mOrigDescription;
	
	/// <summary>
	/// Leaves each ObscuredInt at zero, strings and skill null and cards empty, so LoadData can
	/// fill the instance afterwards.
	/// </summary>
	public EquipmentsServerData() {
	}
	
	/// <summary>
	/// Stores every argument as given, with no range or null checks; plain int arguments become
	/// ObscuredInt through implicit conversion on assignment. hadEquip is not a parameter and stays
	/// false here.
	/// </summary>
	public EquipmentsServerData (ObscuredInt _equipBagID
	                           , ObscuredInt _equipmentID
	                           , ObscuredInt _equipmentNo
	                           , string _name
	                           , string _description
	                           , string _origName
	                           , string _origDescription
	                           , string _param
	                           , ObscuredInt _hp 
	                           , ObscuredInt _def
	                           , int _atk
	                           , ObscuredInt _rcv
	                           , SkillServerData _skill
                               , ObscuredInt _critical
	                           , int _sellPrice
	                           , int _resourceID
	                           , int _type
	                           , int _value
	                           , int _rarity
	                           , ObscuredInt _level
	                           , bool _isFavourite
	                           , bool _isEquipped
	                           , ObscuredInt _teamOrder
	                           , int _minLevel
	                           , int _maxLevel
	                           , System.DateTime _getDate
	                           , List<int> _cards
	                           , bool _isWildCard)
	{
		mEquipBagID = _equipBagID;
		mEquipmentNo = _equipmentNo;
		mEquipmentID = _equipmentID;
		mName = _name;
		mDescription = _description;
        mOrigName = _origName;
        mOrigDescription = _origDescription;
		mParam = _param;
		mHp = _hp;
		mDef = _def;
		mAtk = _atk;
		mRcv = _rcv;
		mSkill = _skill;
		mCritical = _critical;
		mSellPrice = _sellPrice;
		mResourceID = _resourceID;
		mType = _type;
		mRarity = _rarity;
		mValue = _value;
		mIsFavourite = _isFavourite;
		mIsEquipped = _isEquipped;
		mLevel = _level;
        mTeamOrder = _teamOrder;
		mMaxLevel = _maxLevel;
		mMinLevel = _minLevel;
        mGetDate = _getDate;
        mCards = _cards;
        mIsWildCard = _isWildCard;
	}
	
	public ObscuredInt equipBagID
	{
		get{ return mEquipBagID; }
	}
	
	public ObscuredInt equipmentID
	{
		get{ return mEquipmentID; }
	}
	
	/// <summary>
	/// Returns a plain int through ObscuredInt's implicit conversion; hp, def, atk, rcv, level,
	/// minLevel and maxLevel work the same way.
	/// </summary>
	public int equipNo
	{
		get{ return mEquipmentNo; }
	}
	
	public string name
	{
		get{ return mName; }
	}
	
	public string description
	{
		get{ return mDescription; }
	}
	
	public int hp
	{
		get{ return mHp; }
	}
	
	public int def
	{
        get { return mDef; }
	}
	
	public int atk
	{
        get { return mAtk; }
	}
	
	public int rcv
	{
        get { return mRcv; }
	}
	
	public SkillServerData skill
	{
		get{ return mSkill; }
	}
	
	public ObscuredInt sellPrice
	{
		get{ return mSellPrice; }
	}
	
	public ObscuredInt resourceID
	{
		get{ return mResourceID; }
	}
	
	public ObscuredInt type
	{
		get{ return mType; }
	}
	
	public ObscuredInt rarity
	{
		get{ return mRarity; }
	}
	
	public int level
	{
		get{ return mLevel;	}
	}
	
	public ObscuredInt value
	{
		get{ return mValue; }
	}
	
	public string param
	{
		get{ return mParam; }
	}
	
	/// <summary>
	/// One of the few settable members, along with hadEquip, isWildCard and cards, so these values
	/// can change after parsing while the stats stay read-only.
	/// </summary>
	public bool isFavourite
	{
		get{ return mIsFavourite; }
		set{ mIsFavourite = value; }
	}
	
	public bool isEquipped
	{
		get{ return mIsEquipped; }
	}

    public ObscuredInt critical
    {
        get { return mCritical; }
    }

    public ObscuredInt teamOrder
    {
        get { return mTeamOrder; }
    }

    public System.DateTime getDate
    {
        get { return mGetDate; }
    }
	
	public int minLevel
	{
		get{ return mMinLevel; }
	}
	
	public int maxLevel
	{
		get{ return mMaxLevel; }
	}
	
	public bool hadEquip
	{
		get{ return mHadEquip;}
		set{ mHadEquip = value;}
	}
	
	public bool isWildCard
	{
		get{ return mIsWildCard; }
		set{ mIsWildCard = value; }
	}
    
    /// <summary>
    /// The setter swaps the list reference itself rather than its contents.
    /// </summary>
    public List<int> cards
    {
        get { return mCards; }
        set { mCards = value; }
    }

    public string origName
    {
        get { return mOrigName; }
    }

    public string origDescription
    {
        get { return mOrigDescription; }
    }
	
	/// <summary>
	/// Builds an instance from one decoded JSON object. Each key is read with Parser.JsonParse when
	/// present; an absent key leaves 0 for numbers, string.Empty for text, false for flags,
	/// DateTime.MinValue for getDate, null for skill and an empty list for cards. obj itself must
	/// not be null, because ContainsKey is called on it.
	/// </summary>
	public static EquipmentsServerData Parse(Dictionary<string, object> obj)
	{
        System.DateTime _getDate = System.DateTime.MinValue;

        if (obj.ContainsKey("getDate") == true)
		{
			_getDate = Parser.JsonParse<System.DateTime>(obj["getDate"]);
        }

        int _equipNo = 0;
        if (obj.ContainsKey("equipmentNo") == true)
        {
            _equipNo = Parser.JsonParse<int>(obj.ContainsKey("equipmentNo") == true ? obj["equipmentNo"] : null);
        }

        ObscuredInt _equipBagID = 0;
        if (obj.ContainsKey("equipBagID") == true)
        {
            _equipBagID = Parser.JsonParse<int>(obj.ContainsKey("equipBagID") == true ? obj["equipBagID"] : null);
        }

        ObscuredInt _equipmentID = 0;
        if (obj.ContainsKey("equipmentID") == true)
        {
            _equipmentID = Parser.JsonParse<int>(obj.ContainsKey("equipmentID") == true ? obj["equipmentID"] : null);
        }

        int _teamOrder = 0;
        if (obj.ContainsKey("teamOrder") == true)
        {
            _teamOrder = Parser.JsonParse<int>(obj.ContainsKey("teamOrder") == true ? obj["teamOrder"] : null);
        }

        ObscuredInt _level = 0;
        if (obj.ContainsKey("level") == true)
        {
            _level = Parser.JsonParse<int>(obj.ContainsKey("level") == true ? obj["level"] : null);
        }

        // The name and description values are each read twice: once through StringDefine.Translate
        // for mName and mDescription, and once through StringDefine.TranslateOriginal for the orig
        // fields below.
        string _name = string.Empty;
        if (obj.ContainsKey("name") == true)
        {
            _name = StringDefine.Translate(Parser.JsonParse<string>(obj["name"]));
        }

        string _description = string.Empty;
        if (obj.ContainsKey("description") == true)
        {
            _description = StringDefine.Translate(Parser.JsonParse<string>(obj["description"]));
        }

        string _origName = string.Empty;
        if (obj.ContainsKey("name") == true)
        {
            _origName = StringDefine.TranslateOriginal(Parser.JsonParse<string>(obj["name"]));
        }

        string _origDescription = string.Empty;
        if (obj.ContainsKey("description") == true)
        {
            _origDescription = StringDefine.TranslateOriginal(Parser.JsonParse<string>(obj["description"]));
        }

        // obj["param"] is cast straight to string, so a value of another type throws
        // InvalidCastException. The raw string is kept even when it does not decode as JSON,
        // because only the wildcard flag depends on decoding.
        string _param = string.Empty;
		bool _isWildCard = false;
        if(obj.ContainsKey("param") == true)
        {
			_param = (string)obj["param"];
            if (obj["param"] != null && _param != string.Empty && _param.Length > 0) {
				// The as cast yields null for any decoded value that is not a JSON object, which
				// leaves _isWildCard false. For example, {"wildcard":1} gives true, while
				// {"wildcard":0} or an object with no wildcard key gives false.
				Dictionary<string, object> param = Json.Deserialize(_param) as Dictionary<string, object>;
				if (param != null) {
					_isWildCard = param.ContainsKey("wildcard") && (Parser.JsonParse<int>(param["wildcard"]) == 1);
				}
			}
        }
		
		// These two keys have no outer ContainsKey check. An absent key passes null to
		// Parser.JsonParse, so the result then depends on how that method treats null.
		int _minLevel = Parser.JsonParse<int>(obj.ContainsKey("minLevel") == true ? obj["minLevel"] : null);
		int _maxLevel = Parser.JsonParse<int>(obj.ContainsKey("maxLevel") == true ? obj["maxLevel"] : null);

		int _hp = 0;
		int _def = 0;
		int _atk = 0;
		int _rcv = 0;
		SkillServerData _skill = null;
		int _rarity = 0; 

		if(obj.ContainsKey("hp"))
		{
			_hp = Parser.JsonParse<int>(obj.ContainsKey("hp") == true ? obj["hp"] : null);
		}

		if(obj.ContainsKey("def"))
		{
			_def = Parser.JsonParse<int>(obj.ContainsKey("def") == true ? obj["def"] : null);
		}

		if(obj.ContainsKey("atk"))
		{
			_atk = Parser.JsonParse<int>(obj.ContainsKey("atk") == true ? obj["atk"] : null);
		}

		if(obj.ContainsKey("rcv"))
		{
			_rcv = Parser.JsonParse<int>(obj.ContainsKey("rcv") == true ? obj["rcv"] : null);
		}
		
		// skill may arrive as a list, in which case only element 0 is parsed, or as a single
		// object. Either form must hold a Dictionary<string, object>, because the casts are
		// unchecked, and an empty list makes the [0] index throw.
		if(obj.ContainsKey("skill"))
		{
            if (obj["skill"] is List<object>)
                _skill = SkillServerData.Parse((Dictionary<string, object>)((List<object>)obj["skill"])[0]);
            else
                _skill = SkillServerData.Parse((Dictionary<string, object>)obj["skill"]);
		}

		if(obj.ContainsKey("rarity"))
		{
			_rarity = Parser.JsonParse<int>(obj.ContainsKey("rarity") == true ? obj["rarity"] : null);
		}

        ObscuredInt _sellPrice = 0;
        if (obj.ContainsKey("sellPrice") == true)
        {
            _sellPrice = Parser.JsonParse<int>(obj.ContainsKey("sellPrice") == true ? obj["sellPrice"] : null);
        }

        ObscuredInt _resourceID = 0;
        if (obj.ContainsKey("resourceID") == true)
        {
            _resourceID = Parser.JsonParse<int>(obj.ContainsKey("resourceID") == true ? obj["resourceID"] : null);
        }

        ObscuredInt _type = 0;
        if (obj.ContainsKey("type") == true)
        {
            _type = Parser.JsonParse<int>(obj.ContainsKey("type") == true ? obj["type"] : null);
        }

        ObscuredInt _value = 0;
        if (obj.ContainsKey("value") == true)
        {
            _value = Parser.JsonParse<int>(obj.ContainsKey("value") == true ? obj["value"] : null);
        }

        ObscuredInt _critical = 0;
        if (obj.ContainsKey("critical") == true)
        {
            _critical = Parser.JsonParse<int>(obj.ContainsKey("critical") == true ? obj["critical"] : null);
        }

        // favourite and equipped arrive as integers, and only the value 1 counts as true, so 0, 2
        // or -1 all give false.
        bool _isFavourite = false;
        if (obj.ContainsKey("favourite") == true)
        {
            _isFavourite = Parser.JsonParse<int>(obj.ContainsKey("favourite") == true ? obj["favourite"] : null) == 1;
        }

        bool _isEquipped = false;
        if (obj.ContainsKey("equipped") == true)
        {
            _isEquipped = Parser.JsonParse<int>(obj.ContainsKey("equipped") == true ? obj["equipped"] : null) == 1;
        }

        // Each element of cards is converted to int separately, and the value must be a
        // List<object> because of the direct cast. With no cards key the result is an empty list,
        // not null.
        List<int> _cards = new List<int>();
        if(obj.ContainsKey("cards") == true)
        {
            foreach (object _card in (List<object>)obj["cards"])
                _cards.Add(Parser.JsonParse<int>(_card));
        }
		
		EquipmentsServerData tmp = new EquipmentsServerData(  _equipBagID
                                                            , _equipmentID
		                                                     , _equipNo
                                                            , _name
                                                            , _description
                                                            , _origName
                                                            , _origDescription
                                                            , _param
		                                                     , _hp
		                                                     , _def
		                                                     , _atk
		                                                     , _rcv
		                                                     , _skill
		                                                     , _critical
		                                                     , _sellPrice
		                                                     , _resourceID
		                                                     , _type
		                                                     , _value
		                                                     , _rarity
		                                                     , _level
                                                             , _isFavourite
		                                                     , _isEquipped
		                                                     , _teamOrder
		                                                     , _minLevel
		                                                     , _maxLevel
		                                                     , _getDate
		                                                     , _cards
		                                                     , _isWildCard);
		// hadEquip has no constructor parameter, so it is set on the finished object. Unlike
		// favourite and equipped, it is parsed as a bool rather than compared with 1.
		if(obj.ContainsKey("hadEquip"))
		{
			tmp.hadEquip = Parser.JsonParse<bool>(obj.ContainsKey("hadEquip") == true ? obj["hadEquip"] : null);
		}
		
		return tmp;
	}
	
	/// <summary>
	/// Copies every field, origName and origDescription included, into a new
	/// EquipmentsServerDataData. The skill is converted through its own WriteData, and the record's
	/// skill is left unset when mSkill is null.
	/// </summary>
	public virtual EquipmentsServerDataData WriteData()
	{
		EquipmentsServerDataData data = new EquipmentsServerDataData();
		
		data.mEquipBagID = mEquipBagID;
		data.mEquipmentID = mEquipmentID;
		data.mEquipmentNo = mEquipmentNo;
		data.mName = mName;
		data.mDescription = mDescription;
		data.mHp = mHp;
		data.mDef = mDef;
		data.mAtk = mAtk;
		data.mRcv = mRcv;
		
		if(mSkill != null)
		{
			data.mSkill = mSkill.WriteData();
		}
		
		data.mSellPrice = mSellPrice;
		data.mResourceID = mResourceID;
		data.mType = mType;
		data.mValue = mValue;
		data.mParam = mParam;
		data.mIsFavourite = mIsFavourite;
		data.mIsEquipped = mIsEquipped;
		data.mRarity = mRarity;
		data.mLevel = mLevel;
        data.mCritical = mCritical;
        data.mTeamOrder = mTeamOrder;
        data.mGetDate = mGetDate;
		data.mMaxLevel = mMaxLevel;
		data.mHadEquip = mHadEquip;
		data.mMinLevel = mMinLevel;
		data.mIsWildCard = mIsWildCard;
		data.mCards = mCards;
		data.mOrigName = mOrigName;
		data.mOrigDescription = mOrigDescription;
		
		return data;
	}
	
	/// <summary>
	/// Overwrites this instance from a record made by WriteData; a null record leaves everything
	/// unchanged.
	/// </summary>
	public virtual void LoadData(EquipmentsServerDataData data)
	{
		if(data == null)
		{
			return;
		}
		
		mEquipBagID = data.mEquipBagID;
		mEquipmentID = data.mEquipmentID;
		mEquipmentNo = data.mEquipmentNo;
		mName = data.mName;
		mDescription = data.mDescription;
		mHp = data.mHp;
		mDef = data.mDef;
		mAtk = data.mAtk;
		mRcv = data.mRcv;
		
		// A new SkillServerData is built only when the record holds a skill, so an existing mSkill
		// stays in place when the record has none.
		if(data.mSkill != null)
		{
			mSkill = new SkillServerData();
			mSkill.LoadData(data.mSkill);
		}
		
		mSellPrice = data.mSellPrice;
		mResourceID = data.mResourceID;
		mType = data.mType;
		mValue = data.mValue;
		mParam = data.mParam;
		mIsFavourite = data.mIsFavourite;
		mIsEquipped = data.mIsEquipped;
		mRarity = data.mRarity;
		mLevel = data.mLevel;
        mCritical = data.mCritical;
        mTeamOrder = data.mTeamOrder;
        mGetDate = data.mGetDate;
		mMaxLevel = data.mMaxLevel;
		mHadEquip = data.mHadEquip;
		mMinLevel = data.mMinLevel;
		mIsWildCard = data.mIsWildCard;
		mCards = data.mCards;
		mOrigName = data.mOrigName;
		mOrigDescription = data.mOrigDescription;
	}
}
