/// <summary>
/// Holds one float read from the "param" key of a JSON object. Parse converts that value with
/// Parser.JsonParse and wraps it in a new instance that exposes it read-only.
/// </summary>
public class BagHeroesParamServerData
{
    private float mParam;

    public BagHeroesParamServerData(
        float _param)
    {
        mParam = _param;
    }

    public float param { get { return mParam; } }


    public static BagHeroesParamServerData Parse(JSONObject obj)
    {
        JSONObject param_json = obj["param"];
        float param = Parser.JsonParse<float>(obj["param"]);

        BagHeroesParamServerData data = new BagHeroesParamServerData(
            param);
        return data;
    }
}
