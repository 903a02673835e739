// A prop type that PropsController places from a stage's props list (its behaviour on the field is the props
// issue's: here it acts as a plain prop).
public class Props_HunterPortalCollSwitch : Props
{
}
