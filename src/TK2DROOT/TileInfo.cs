// 2D Toolkit's per-tile info as this game's fork of it has it: the kind of ground a tile is.
namespace tk2dRuntime.TileMap
{
	[System.Serializable]
	public class TileInfo
	{
		public Stage.TileType type;
	}
}
