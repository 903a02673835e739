/// <summary>
/// Holds the fixed timings (in seconds where the names say time) and speed limits shared by battle
/// and UI code, plus one computed flick threshold that follows the player's flick setting.
/// </summary>
public class TimeSpeed 
{
    //動畫時間
    public const float _ONHITANIMATIONTIME = 0.2f;
    public const float _MAGICCHARGETIME = 1f;
    public const float _BULLETFIYTIME = 0.5f;
    public const float _COINSSTARTATTACKTIME = 0.21f;
    public const float _COINSENDATTACKTIME = 0.21f;
    //速度
    public const float _LOWESTSPEED = 0.25f;
    public const float _FLICKTIMELIMITED = 0.30f;
    public const float _CALSPEEDFACTOR = 29f;
    public const float _LIMITEDSPEED = 40f;
    private const float _LIMITEDFLICKINCH_MIN = 0.9f;
    private const float _LIMITEDFLICKINCH_MAX = 3f;
    public const float _LIMITEDLEASTFLICKINCH = 0.3f;
    public const float _LIMITEDFLYTIME = 0.51f;
    public const float _FLYDRAGTIME = 0.21f;
    public const float _FLYSPEEDREQUIRE = 5;
    public const float _FLYHIGH = 2.2f;
    public const float _RANGEATTACKSPERATE = 0.12f;
    public const float _WAITSHOWATTACKRANGE = 0.85f;
    public const float _CAMERASPEED = 0.2f;
    public const float _CAMERAPANDELAY = 1f;
    public const float _CAMERAPANONETIME = 0.03f;
    public const float _DRAGVERLIMITED = 0.15f;
    public const float _DRAGHORLIMITED = 0.4f;
    public static float limitedFlickInch
    {
        // Linear blend from 3 down to 0.9 as flickValue rises: flickValue 0 gives 0.9 + 1 × 2.1 =
        // 3, 0.5 gives 0.9 + 0.5 × 2.1 = 1.95, and 1 gives 0.9.
        get { return _LIMITEDFLICKINCH_MIN + (1-(float)GlobalData.GetInstance().gameSetting.flickValue)*(_LIMITEDFLICKINCH_MAX-_LIMITEDFLICKINCH_MIN); }
    }

    public const float _WAITSKILLCHARGE = 1f;
    public const float _BULLETSPEED = 25f;
    public const float _MAGICBALLSPEED = 8f;

    public const float _BATTLEOBJECTIVETIME = 2f;
    public const float _BATTLENEXTWAVETIME = 1f;
    public const float _BATTLEBOSSWAVETIME = 1f;

    public const float _BATTLEWINEFFECTTIME = 1f;
    public const float _BATTLELOSEEFFECTTIME = 1f;

    public const float _BATTLEWINSTARTDELAY = 1f;
    public const float _BATTLELOSESTARTDELAY = 1f;

    public const float _UIHOLDHEROICONTIME = 0.5f;
    public const float _UICLICKTIME = 0.25f;
}
