using System;

[Serializable]
public class UIDialogueJsonData
{
    public int dialogueID;
}
