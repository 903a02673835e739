/// <summary>
/// The parameter of the Story scene: the script (by file name) and where in it to start, whether the next
/// script follows by itself, and the scene to go to afterwards.
/// </summary>
public class StorySceneParam : CustomSceneParam
{
	public string scriptName = string.Empty;
	/// <summary>
	/// scriptId is where to start inside the script named by scriptName.
	/// </summary>
	public int scriptId;
	public bool autoNextScript;
	public string nextScene = string.Empty;
}
