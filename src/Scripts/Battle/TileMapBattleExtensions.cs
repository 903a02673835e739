using UnityEngine;

/// <summary>
/// The battle's questions to the stage's tile map: where a random object (a bomb, a mini-game item) may be
/// dropped, and where a unit may be moved by a skill. Both need ground under the position: a tile that is
/// neither empty nor sea, cave or lava.
/// </summary>
public static class TileMapBattleExtensions
{
	public static bool IsStandableGround(this tk2dTileMap map, Vector3 pos)
	{
		int tileId = map.GetTileIdAtPositionForSolreDex(pos);
		if (tileId == -1)
		{
			return false;
		}
		tk2dRuntime.TileMap.TileInfo info = map.GetTileInfoForTileId(tileId);
		if (info == null)
		{
			return true;
		}
		switch (info.type)
		{
		case Stage.TileType.EMPTY:
		case Stage.TileType.SEA:
		case Stage.TileType.CAVE:
		case Stage.TileType.LAVA:
			return false;
		default:
			return true;
		}
	}

	public static bool ValidPositionForRandomObject(this tk2dTileMap map, Vector3 pos)
	{
		return map.IsStandableGround(pos);
	}

	public static bool validPositionForUseMoveSkill(this tk2dTileMap map, Vector3 pos)
	{
		return map.IsStandableGround(pos);
	}
}
