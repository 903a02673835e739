// What the battle's prefabs and asset bundles hold (prefabs are not written; the player builds them once the
// assets are loaded, as Unity would find them in the build): the stage map, the hero, summon and monster unit
// prefabs of BattleResources, the art lists of the main scene's resources, practice mode's map (asset bundle PraticeStage).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class BattlePrefabs
{
	static GameObject builtFor;

	/// <summary>Builds the prefabs, unless the loaded assets already hold them.</summary>
	public static void Build()
	{
		GameObject map = Resources.Load<GameObject>("Stage_1_1");
		if (builtFor == map) return;
		builtFor = map;
		BuildMap(map);
		BuildMap(Resources.Load<GameObject>("PraticeStage")); // practice mode's map
		FillArt(Common.GetResources("Prefabs/UI/MainUI/MainSceneResource").GetComponent<UIResource>());
		BuildUnit<Heros, HeroDisplayControl>(BattleResources.instance.hero).hyperCharSprite =
			new List<SpriteRenderer> { new GameObject("hyper1").AddComponent<SpriteRenderer>(), new GameObject("hyper2").AddComponent<SpriteRenderer>() };
		BuildUnit<Summon, HeroDisplayControl>(BattleResources.instance.summon).hyperCharSprite =
			new List<SpriteRenderer> { new GameObject("hyper1").AddComponent<SpriteRenderer>(), new GameObject("hyper2").AddComponent<SpriteRenderer>() };
		BuildUnit<Monster, MonsterDisplayControl>(BattleResources.instance.monster);
	}

	/// <summary>The stage's map (asset bundle Stage_1_1): 20 x 20 tiles of grass inside a wall.</summary>
	internal static void BuildMap(GameObject map)
	{
		var tiles = new GameObject("TileMap").AddComponent<tk2dTileMap>();
		tiles.transform.SetParent(map.transform);
		tiles.width = 20;
		tiles.height = 20;
		tiles.tiles = new int[400];
		tiles.tileInfo = new[] { new tk2dRuntime.TileMap.TileInfo { type = Stage.TileType.GRASS } };
		var wall = new GameObject("Wall").AddComponent<EdgeCollider2D>();
		wall.transform.SetParent(map.transform);
		wall.points = new[] { new Vector2(0, 0), new Vector2(20, 0), new Vector2(20, 20), new Vector2(0, 20), new Vector2(0, 0) };
	}

	/// <summary>A resource prefab holds its art: each list or array of sprites gets blank ones (the game indexes them).</summary>
	static void FillArt(Component holder)
	{
		foreach (var f in holder.GetType().GetFields())
		{
			var sprites = Enumerable.Range(0, 40).Select(i => Resources.Load<Sprite>(f.Name + i)).ToList();
			if (f.FieldType == typeof(List<Sprite>)) f.SetValue(holder, sprites);
			else if (f.FieldType == typeof(Sprite[])) f.SetValue(holder, sprites.ToArray());
		}
	}

	/// <summary>
	/// A unit prefab: a round body with the unit and its display on one object, its attack animator serving it; the
	/// references the battle sets at run time (other units) are empty in the prefab.
	/// </summary>
	public static TUnit BuildUnit<TUnit, TDisplay>(Transform prefab) where TUnit : Coins where TDisplay : CoinsDisplayControl
	{
		prefab.gameObject.AddComponent<CircleCollider2D>();
		TDisplay display = prefab.gameObject.AddComponent<TDisplay>();
		TUnit unit = prefab.gameObject.AddComponent<TUnit>();
		unit.displayController = display;
		unit.tempAttackAnimator.mMaster = unit;
		foreach (BattleObject other in prefab.GetComponentsInChildren<BattleObject>(true).Where(o => o != unit).ToList())
		{
			foreach (var f in typeof(TUnit).GetFields().Where(f => f.GetValue(unit) == (object)other)) f.SetValue(unit, null);
			Object.DestroyImmediate(other.gameObject);
		}
		return unit;
	}
}
