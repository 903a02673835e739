/// <summary>
/// A parameter handed to the next scene; each scene's own parameter type derives from it.
/// </summary>
public class CustomSceneParam
{
}
