/// <summary>
/// The parameter of the Loading scene: the scene to go to after it, the parameter for that scene,
/// whether its content is downloaded first, and whether the switch was forced.
/// </summary>
public class SwitchSceneParam : CustomSceneParam
{
	public string nextScene = string.Empty;
	public bool b;
	public CustomSceneParam paramsToNextScene;
	public bool handleDLC = true;
}
