public partial class UIFriendSelectConfirm
{
	//shows the name and description of the stage's feature of this portrait (their texts are in the text table)
	void ShowPassiveDes(int index)
	{
		if (stageStaticInfo == null || stageStaticInfo.features == null || index < 0 || index >= stageStaticInfo.features.Count)
		{
			HidePassiveDes();
			return;
		}
		string key = "STAGE_FEATURE_" + stageStaticInfo.features[index];
		featureNameLabel.text = StringDefine.GetString(key, stageStaticInfo.features[index].ToString());
		featureDesLabel.text = StringDefine.GetString(key + "_DES");
		featureBg.gameObject.SetActive(true);
		currentFeatureIndex = index;
	}
}
