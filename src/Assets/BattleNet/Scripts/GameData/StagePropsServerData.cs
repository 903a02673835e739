/// <summary>A prop at the end of a stage (the match result lists them).</summary>
public class StagePropsServerData
{
}
