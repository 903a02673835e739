using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Shared helpers: touch (or mouse) input, resource loading, reading values from parsed json, colours
/// </summary>
public class Common
{
	#region Touch
	public static int GetTouchCount()
	{
		if (Input.touchCount > 0)
		{
			return Input.touchCount;
		}
		if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
		{
			return 1;
		}
		return 0;
	}

	public static bool IsSingleTouch()
	{
		return GetTouchCount() == 1;
	}

	public static bool IsMultiTouch()
	{
		return GetTouchCount() > 1;
	}

	//index -1: any finger
	public static Vector3 GetTouchPosition(int index = 0)
	{
		if (Input.touchCount > 0)
		{
			return Input.GetTouch(Mathf.Clamp(index, 0, Input.touchCount - 1)).position;
		}
		return Input.mousePosition;
	}

	public static float GetTouchDistance()
	{
		if (Input.touchCount > 1)
		{
			return Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
		}
		return 0f;
	}

	public static bool IsTouchDown(int index = 0)
	{
		return IsTouchPhase(index, TouchPhase.Began) || (Input.touchCount == 0 && Input.GetMouseButtonDown(0));
	}

	public static bool IsTouchHold(int index = 0)
	{
		return IsTouchPhase(index, TouchPhase.Moved) || IsTouchPhase(index, TouchPhase.Stationary)
			|| (Input.touchCount == 0 && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0));
	}

	public static bool IsTouchUp(int index = 0)
	{
		return IsTouchPhase(index, TouchPhase.Ended) || IsTouchPhase(index, TouchPhase.Canceled) || (Input.touchCount == 0 && Input.GetMouseButtonUp(0));
	}

	static bool IsTouchPhase(int index, TouchPhase phase)
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			if ((index < 0 || index == i) && Input.GetTouch(i).phase == phase)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Resources
	public static Transform GetResources(string path)
	{
		GameObject go = Resources.Load<GameObject>(path);
		return go != null ? go.transform : null;
	}

	public static Transform GetPrefab(string path)
	{
		return GetResources(path);
	}

	public static Texture GetTexture(string path)
	{
		return Resources.Load<Texture>(path);
	}

	public static Sprite LoadSprite(string path)
	{
		return SpriteCache.Load(path);
	}
	#endregion

	#region Parsed json
	public static int getIntByKey(Dictionary<string, object> dict, string key, int defaultValue = 0)
	{
		if (dict == null || !dict.ContainsKey(key) || dict[key] == null)
		{
			return defaultValue;
		}
		return Convert.ToInt32(dict[key]);
	}

	public static float getFloatByKey(Dictionary<string, object> dict, string key, float defaultValue = 0f)
	{
		if (dict == null || !dict.ContainsKey(key) || dict[key] == null)
		{
			return defaultValue;
		}
		return Convert.ToSingle(dict[key]);
	}

	public static bool getBoolByKey(Dictionary<string, object> dict, string key, bool defaultValue = false)
	{
		if (dict == null || !dict.ContainsKey(key) || dict[key] == null)
		{
			return defaultValue;
		}
		object value = dict[key];
		if (value is bool)
		{
			return (bool)value;
		}
		if (IsNumber(value))
		{
			return Convert.ToInt64(value) != 0;
		}
		string text = value.ToString().ToUpper();
		return text == "TRUE" || text == "1";
	}

	public static List<object> getListObjectByKey(Dictionary<string, object> dict, string key)
	{
		if (dict == null || !dict.ContainsKey(key))
		{
			return null;
		}
		List<object> list = dict[key] as List<object>;
		if (list == null && dict[key] is IEnumerable && !(dict[key] is string))
		{
			list = new List<object>();
			foreach (object o in (IEnumerable)dict[key])
			{
				list.Add(o);
			}
		}
		return list;
	}

	public static bool IsNumber(object value)
	{
		return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
			|| value is long || value is ulong || value is float || value is double || value is decimal;
	}
	#endregion

	#region Misc
	public static bool IsArrayIndexExist<T>(IList<T> list, int index)
	{
		return list != null && index >= 0 && index < list.Count;
	}

	public static Color Hex2Color(string hex)
	{
		hex = hex.TrimStart('#');
		byte r = Convert.ToByte(hex.Substring(0, 2), 16);
		byte g = Convert.ToByte(hex.Substring(2, 2), 16);
		byte b = Convert.ToByte(hex.Substring(4, 2), 16);
		byte a = hex.Length >= 8 ? Convert.ToByte(hex.Substring(6, 2), 16) : (byte)255;
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	public static bool IsEmail(string email)
	{
		return !string.IsNullOrEmpty(email) && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}

	public static string Int2DaySuffix(int day)
	{
		if (day % 100 >= 11 && day % 100 <= 13)
		{
			return "th";
		}
		switch (day % 10)
		{
			case 1: return "st";
			case 2: return "nd";
			case 3: return "rd";
			default: return "th";
		}
	}

	public static void SetButtonEnable(Button button, bool enable)
	{
		if (button != null)
		{
			button.interactable = enable;
		}
	}

	//the angle (degrees) of the line from one point to another
	public static float getAngle(Vector3 from, Vector3 to)
	{
		return Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
	}

	//objects lower on the map are drawn in front
	public static float GetDepth(Vector3 pos, int mapHeight)
	{
		return mapHeight == 0 ? pos.y : pos.y / mapHeight;
	}

	public static float GetDepth(Transform theObject, int mapHeight)
	{
		return GetDepth(theObject.position, mapHeight);
	}

	public static void setLayer(string layerName, GameObject go)
	{
		int layer = LayerMask.NameToLayer(layerName);
		foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
		{
			t.gameObject.layer = layer;
		}
	}
	#endregion

	#region Battle lists
	public static List<BattleObject> convertHeroToBattleObject(List<Heros> list)
	{
		return convertList<Heros, BattleObject>(list);
	}

	public static List<BattleObject> convertMonsterToBattleObject(List<Monster> list)
	{
		return convertList<Monster, BattleObject>(list);
	}

	public static List<Heros> convertBattleObjectToHero(List<BattleObject> list)
	{
		return convertList<BattleObject, Heros>(list);
	}

	public static List<Monster> convertBattleObjectToMonster(List<BattleObject> list)
	{
		return convertList<BattleObject, Monster>(list);
	}

	public static List<Heros> convertCoinToHero(List<Coins> list)
	{
		return convertList<Coins, Heros>(list);
	}

	public static List<Monster> convertCoinToMonster(List<Coins> list)
	{
		return convertList<Coins, Monster>(list);
	}

	public static List<Transform> convertHerosToTransform(List<Heros> list)
	{
		List<Transform> result = new List<Transform>();
		foreach (Heros h in list)
		{
			if (h != null)
			{
				result.Add(h.transform);
			}
		}
		return result;
	}

	public static List<Transform> convertPropsToTransform(List<Props> list)
	{
		List<Transform> result = new List<Transform>();
		foreach (Props p in list)
		{
			if (p != null)
			{
				result.Add(p.transform);
			}
		}
		return result;
	}

	//the items of the right kind, in order (others and nulls are left out)
	static List<TTo> convertList<TFrom, TTo>(List<TFrom> list) where TTo : class
	{
		List<TTo> result = new List<TTo>();
		if (list != null)
		{
			foreach (TFrom item in list)
			{
				TTo to = item as TTo;
				if (to != null)
				{
					result.Add(to);
				}
			}
		}
		return result;
	}

	//count different objects picked at random (all of them when there are no more)
	public static List<BattleObject> getRandomBattleObject(List<BattleObject> list, int count)
	{
		List<BattleObject> pool = new List<BattleObject>(list);
		List<BattleObject> result = new List<BattleObject>();
		while (result.Count < count && pool.Count > 0)
		{
			int index = TempSceneController.GetInstance().getRandomRange(0, pool.Count);
			result.Add(pool[index]);
			pool.RemoveAt(index);
		}
		return result;
	}
	#endregion
}
