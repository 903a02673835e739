// A prop type that PropsController places from a stage's props list; here it acts as a plain prop.
public class Props_Bounce : Props
{
}
