using System;
using System.Collections.Generic;

public class UIDialogData
{
    public UIDialogData(UIDialogueJsonData dialogueJsonData)
    {
        this.dialogueJsonData = dialogueJsonData;
    }

    public UIDialogueJsonData dialogueJsonData { get; private set; }

    public int id { get { return dialogueJsonData.dialogueID; } }
}
