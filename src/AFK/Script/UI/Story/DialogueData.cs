/*
 * Holds screen positions for story dialogue elements that the server sends as JSON. Each class has
 * two Parse overloads. One takes a JSONObject, turns it into text and decodes it with MiniJSON
 * into a dictionary, then hands that to the dictionary overload. The dictionary overload reads the
 * "x" and "y" keys through Parser.JsonParse and builds an immutable instance. A null input, input
 * that does not decode to a dictionary, or a missing key leaves that coordinate at 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogueEffectPositionServerData
{
	private float mX;
	private float mY;
	
	public DialogueEffectPositionServerData(float _x, float _y)
	{
		mX = _x;
		mY = _y;
	}
	
	public float x
	{
		get { return mX; }
	}
	
	public float y
	{
		get { return mY; }
	}
	
	public static DialogueEffectPositionServerData Parse(JSONObject obj)
	{
		// If the decoded JSON is not an object, the "as" cast gives null, so the result is (0, 0)
		// rather than an exception.
		return Parse(obj == null ? null : MiniJSON.Json.Deserialize(obj.ToString()) as Dictionary<string,object>);
	}

	public static DialogueEffectPositionServerData Parse(Dictionary<string,object> obj)
	{
		float _x = 0f;
		// The inner ContainsKey test repeats the outer one, so here it always takes obj["x"].
		if (obj != null && obj.ContainsKey("x")) { _x = Parser.JsonParse<float>(obj.ContainsKey("x") ? obj["x"]:null ); }
		
		float _y = 0f;
		if (obj != null && obj.ContainsKey("y")) { _y = Parser.JsonParse<float>(obj.ContainsKey("y") ? obj["y"]:null ); }

		DialogueEffectPositionServerData result = new DialogueEffectPositionServerData( _x, _y );
		return result;
	}
}
public class ProfilePositionServerData
{
	private float mX;
	private float mY;
	
	public ProfilePositionServerData(float _x, float _y)
	{
		mX = _x;
		mY = _y;
	}
	
	public float x
	{
		get { return mX; }
	}
	
	public float y
	{
		get { return mY; }
	}
	
	public static ProfilePositionServerData Parse(JSONObject obj)
	{
		// If obj is null or does not decode to a dictionary, the position comes out as (0, 0).
		return Parse(obj == null ? null : MiniJSON.Json.Deserialize(obj.ToString()) as Dictionary<string,object>);
	}

	public static ProfilePositionServerData Parse(Dictionary<string,object> obj)
	{
		float _x = 0f;
		if (obj != null && obj.ContainsKey("x")) { _x = Parser.JsonParse<float>(obj.ContainsKey("x") ? obj["x"]:null ); }
		
		float _y = 0f;
		if (obj != null && obj.ContainsKey("y")) { _y = Parser.JsonParse<float>(obj.ContainsKey("y") ? obj["y"]:null ); }
		
		ProfilePositionServerData result = new ProfilePositionServerData( _x, _y );
		return result;
	}
}
public class InBattlePositionServerData
{
	/// <summary>
	/// The normal pose and the hurt pose each have their own point, so a character can shift when
	/// its pose changes.
	/// </summary>
	private float mX_normal;
	private float mY_normal;
	private float mX_hurt;
	private float mY_hurt;
	
	public InBattlePositionServerData(float _x_normal, float _y_normal, float _x_hurt, float _y_hurt)
	{
		mX_normal = _x_normal;
		mY_normal = _y_normal;
		mX_hurt = _x_hurt;
		mY_hurt = _y_hurt;
	}
	
	public float x_normal
	{
		get { return mX_normal; }
	}
	
	public float y_normal
	{
		get { return mY_normal; }
	}
	
	public float x_hurt
	{
		get { return mX_hurt; }
	}
	
	public float y_hurt
	{
		get { return mY_hurt; }
	}

	//the older data: one in-battle position, for the normal and the hurt pose alike
	public static InBattlePositionServerData Parse(JSONObject obj)
	{
		Dictionary<string,object> position = obj == null ? null : MiniJSON.Json.Deserialize(obj.ToString()) as Dictionary<string,object>;
		// The same dictionary goes in as both arguments, so x_hurt equals x_normal and y_hurt
		// equals y_normal.
		return Parse(position, position);
	}

	/// <summary>
	/// obj supplies the normal pose and obj2 the hurt pose. Either one may be null on its own, and
	/// only that pose then falls back to (0, 0).
	/// </summary>
	public static InBattlePositionServerData Parse(Dictionary<string,object> obj, Dictionary<string,object> obj2 )
	{
		float _x_normal = 0f;
		if (obj != null && obj.ContainsKey("x")) { _x_normal = Parser.JsonParse<float>(obj["x"]); }
		
		float _y_normal = 0f;
		if (obj != null && obj.ContainsKey("y")) { _y_normal = Parser.JsonParse<float>(obj["y"]); }
		
		float _x_hurt = 0f;
		if (obj2 != null && obj2.ContainsKey("x")) { _x_hurt = Parser.JsonParse<float>(obj2["x"]); }
		
		float _y_hurt = 0f;
		if (obj2 != null && obj2.ContainsKey("y")) { _y_hurt = Parser.JsonParse<float>(obj2["y"]); }

		InBattlePositionServerData result = new InBattlePositionServerData( _x_normal, _y_normal, _x_hurt, _y_hurt );
		return result;
	}
}
public class DialoguePositionServerData
{
	private float mX;
	private float mY;
	
	public DialoguePositionServerData(float _x, float _y)
	{
		mX = _x;
		mY = _y;
	}
	
	public float x
	{
		get { return mX; }
	}
	
	public float y
	{
		get { return mY; }
	}
	
	public static DialoguePositionServerData Parse(JSONObject obj)
	{
		return Parse(obj == null ? null : MiniJSON.Json.Deserialize(obj.ToString()) as Dictionary<string,object>);
	}

	public static DialoguePositionServerData Parse(Dictionary<string,object> obj)
	{
		float _x = 0f;
		if (obj != null && obj.ContainsKey("x")) { _x = Parser.JsonParse<float>(obj["x"]); }
		
		float _y = 0f;
		if (obj != null && obj.ContainsKey("y")) { _y = Parser.JsonParse<float>(obj["y"]); }

		DialoguePositionServerData result = new DialoguePositionServerData( _x, _y );
		return result;
	}
}
