// What the prefabs of the battle field's units hold (prefabs are not written; the player builds them when a scene is
// loaded, as the stage's asset bundles would bring them): each boss of the stage being played, named after its class
// (Prefabs/Boss/<class name>), is a unit prefab as the monster's, with the monster's display (the references the boss
// sets at run time, its moons, empty); the bomb (Props/Bomb) is a unit with the bomb's display; a boss's rectangle
// range (AttackRange/SuperSkillDisplay_Rect) is one unit long: its display holds the point at its far end, then its
// mesh; each prop of the stage (Props/CoinObject/<prefab>, named after its class; the hp props and the seed pools'
// circles under their own names) holds its class; a prop with a trigger area (its Props_TriggerObject, one unit across,
// scaled with the prop) lies on the floor, any other is a round block one unit across; props stand still but the
// damage circle's switch block, which heroes push; the map Stage_Hazards is Stage_1_1's with lava tiles, a spike patch and a trap. A hunter boss
// part (HunterBossPart and its subclasses) is a boss prefab too, which attaches itself to the stage's boss.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FieldPrefabs
{
	static readonly HashSet<GameObject> built = new HashSet<GameObject>();

	/// <summary>The boss classes: Boss's and CommonBoss's, the hunter boss parts too.</summary>
	public static readonly Dictionary<string, Type> Bosses = typeof(Boss).Assembly.GetTypes()
		.Where(t => !t.IsAbstract && (typeof(Boss).IsAssignableFrom(t) || typeof(CommonBoss).IsAssignableFrom(t)))
		.ToDictionary(t => t.Name);

	/// <summary>Builds the prefabs, unless the loaded assets already hold them.</summary>
	public static void Build()
	{
		GameObject bomb = Resources.Load<GameObject>("Props/Bomb");
		if (built.Add(bomb)) BattlePrefabs.BuildUnit<Bomb, BombDisplayControl>(bomb.transform);
		GameObject rect = Resources.Load<GameObject>("AttackRange/SuperSkillDisplay_Rect");
		if (built.Add(rect))
		{
			Transform display = rect.transform.GetChild(0);
			display.GetChild(0).localPosition = new Vector3(0, 1, 0);
			display.GetChild(1).gameObject.AddComponent<MeshRenderer>();
		}
		GameData game = StageDataLoader.GetInstance().GetGameData();
		if (game == null || game.waves == null) return;
		if (game.stageInfo.prefabName == "Stage_Hazards") BuildHazardsMap(Resources.Load<GameObject>("Stage_Hazards"));
		var props = (game.propsSpawnpoint ?? new List<PropsServerData>()).ToList();
		if (props.Any(p => p.type == Stage.PropsType.PULL_CIRCLE_CONTROLLER)) props.Add(new PropsServerData(0, 0, 0, Stage.PropsType.CIRCLE, null, "Props_PullCircle", null));
		if (props.Any(p => p.type == Stage.PropsType.PUSH_CIRCLE_CONTROLLER)) props.Add(new PropsServerData(0, 0, 0, Stage.PropsType.CIRCLE, null, "Props_PushCircle", null));
		foreach (PropsServerData data in props)
		{
			string name = data.type == Stage.PropsType.HP_OBJECT ? "Props_HpObject" : data.type == Stage.PropsType.HP_DAMAGE ? "Props_HpDamage" : data.prefab;
			Type type = typeof(Props).Assembly.GetType(name);
			GameObject prefab = Resources.Load<GameObject>("Props/CoinObject/" + name);
			if (type == null || !typeof(Props).IsAssignableFrom(type) || !built.Add(prefab)) continue;
			var prop = (Props)prefab.AddComponent(type);
			prefab.AddComponent<Rigidbody2D>().isKinematic = data.type != Stage.PropsType.BUG_DAMAGE_CIRCLE_SWITCH; // only the switch block is pushed
			Props_TriggerObject[] areas = prefab.GetComponentsInChildren<Props_TriggerObject>(true);
			if (areas.Length == 0) prefab.AddComponent<CircleCollider2D>().radius = 0.5f;
			foreach (Props_TriggerObject area in areas)
			{
				area.transform.SetParent(prop.scaleObject, false);
				CircleCollider2D collider = area.gameObject.AddComponent<CircleCollider2D>();
				collider.radius = 0.5f;
				collider.isTrigger = true;
			}
		}
		foreach (string name in game.waves.SelectMany(w => w.enermyList).Select(m => m.prefab).Distinct())
		{
			if (!Bosses.TryGetValue(name, out Type type)) continue;
			GameObject prefab = Resources.Load<GameObject>("Prefabs/Boss/" + name);
			if (!built.Add(prefab)) continue;
			var boss = (Monster)typeof(BattlePrefabs).GetMethod("BuildUnit").MakeGenericMethod(type, typeof(MonsterDisplayControl)).Invoke(null, new object[] { prefab.transform });
			foreach (var f in type.GetFields().Where(f => typeof(MonsterMagicCircle).IsAssignableFrom(f.FieldType)))
			{
				UnityEngine.Object.DestroyImmediate(((Component)f.GetValue(boss)).gameObject);
				f.SetValue(boss, null);
			}
		}
	}

	/// <summary>
	/// The map Stage_Hazards: Stage_1_1's, with two lava tiles at (9, 6) and (10, 6), a spike patch (two units across) at
	/// (6, 4) and a trap (one unit across) at (10, 7).
	/// </summary>
	static void BuildHazardsMap(GameObject map)
	{
		if (!built.Add(map)) return;
		BattlePrefabs.BuildMap(map);
		tk2dTileMap tiles = map.transform.Find("TileMap").GetComponent<tk2dTileMap>();
		tiles.tileInfo = tiles.tileInfo.Append(new tk2dRuntime.TileMap.TileInfo { type = Stage.TileType.LAVA }).ToArray();
		tiles.tiles[6 * tiles.width + 9] = tiles.tiles[6 * tiles.width + 10] = 1;
		var spikes = map.transform.Find("Spikes").gameObject.AddComponent<Obstacle_Spiked>();
		spikes.animation = spikes.gameObject.AddComponent<Animation>();
		var trap = map.transform.Find("Trap").gameObject.AddComponent<Trap>();
		foreach (var (obstacle, at, radius) in new[] { ((Component)spikes, new Vector3(6, 4, 0), 1f), (trap, new Vector3(10, 7, 0), 0.5f) })
		{
			obstacle.transform.localPosition = at;
			CircleCollider2D area = obstacle.gameObject.AddComponent<CircleCollider2D>();
			area.radius = radius;
			area.isTrigger = true;
		}
	}
}
