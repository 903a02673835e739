/*
 * Serializable record of current progress: hard flag, world, chapter, stage, title, team and
 * partner ids, and story chapter; GameDataData carries it as mGlobalData.
 */
using System;
using UnityEngine;

[Serializable]
public class GlobalDataSerializeData
{
	public bool mCurrentIsHard;
	public int mCurrentWorld;
	public int mCurrentChapter;
	public int mCurrentHardChapter;
	public int mCurrentStage;
	public string mStageTitle;
	public int mCurrentTeamId;
	public int mPartnerTeamId;
	public int mPartnerUserId;
	public int mReadingStoryChapter;
}
