/// <summary>The sound effects, by their paths.</summary>
public static class SFXConst
{
	public const string UI_GENERAL_SELECT_BUTTON = "Sounds/SFX Master/ogg/UI/General/UI_general_select_button";
	public const string UI_BACK_BUTTON = "Sounds/SFX Master/ogg/UI/General/UI_back_button";
}
