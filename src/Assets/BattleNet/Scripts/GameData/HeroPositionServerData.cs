public class HeroPositionServerData
{
	public int mapID;
	public float x;
	public float y;

	public HeroPositionServerData(int mapID, float x, float y)
	{
		this.mapID = mapID;
		this.x = x;
		this.y = y;
	}

	public HeroPositionServerDataData WriteData()
	{
		HeroPositionServerDataData data = new HeroPositionServerDataData();
		data.mMapID = mapID;
		data.mX = x;
		data.mY = y;
		return data;
	}

	public void LoadData(HeroPositionServerDataData data)
	{
		mapID = data.mMapID;
		x = data.mX;
		y = data.mY;
	}
}
