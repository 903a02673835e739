/*
 * Base for skill components; WriteData returns an empty data object and LoadData ignores its
 * argument, and subclasses can override both.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class ActiveSkillBaseData
{
}

public abstract class ActiveSkillBase : MonoBehaviour
{
  public virtual ActiveSkillBaseData WriteData()
  {
    ActiveSkillBaseData activeSkillBaseData = new ActiveSkillBaseData();
    return activeSkillBaseData;
  }

  public virtual void LoadData(ActiveSkillBaseData data)
  {
    if (data == null)
      return;
  }
}
