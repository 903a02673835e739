/*
 * Serializable snapshot of a hero's turn flags, counters, passive parameter, range and position.
 */
using UnityEngine;

[System.Serializable]
public class HeroData{
	public bool mActioned;
	public bool canAction;
	public bool moveAgain;
	public bool isHyper;
	public int hitCount;
	public int sp;
	public string passiveParam;
	public bool isShowStepEffect;
	public float SmartRange;
	public float X;
	public float Y;
}
