using System;
using System.Collections.Generic;

[Serializable]
public class UIDialogueJsonData
{
    public int dialogueID;
    /// <summary>The hero who speaks, the name shown and the lines, one a page.</summary>
    public int cardID;
    public string name = string.Empty;
    public List<string> messages = new List<string>();
}
