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

    public string name { get { return StringDefine.Translate(dialogueJsonData.name); } }

    public List<string> messages { get { return dialogueJsonData.messages.ConvertAll(x => StringDefine.Translate(x)); } }

    /// <summary>A dialogue can be shown when it has a speaking hero and lines.</summary>
    public bool isValid { get { return dialogueJsonData.cardID > 0 && dialogueJsonData.messages != null && dialogueJsonData.messages.Count > 0; } }

    public DLC.Asset GetHeroProfileAsset()
    {
        return new DLC.HeroAsset(dialogueJsonData.cardID, UIHeroData.AssetType.PROFILE);
    }

    public HeroProfile_TextureRawBundle GetHeroProfileTextureRawBundle()
    {
        return UIHeroData.GetProfileAsset(dialogueJsonData.cardID);
    }
}
