/// <summary>
/// A subclass of TempSceneController that adds nothing of its own.
/// </summary>
public class MoveSceneController : TempSceneController {

}
