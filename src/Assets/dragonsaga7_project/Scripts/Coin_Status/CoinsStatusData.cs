using System;
using UnityEngine;

[Serializable]
public class CoinsStatusData
{
	public	int						mRemain;
	
	public	CoinsStatus.status		mStatus;
	
	public	int						level;
	
	public	Coins.AttackType		attackType;
	public	Nature.Element			element;	
	public	Coins.Race				race;
	
	public 	int      				i1; //for save int data
	public	float					f1; //for save float data
	public	float					f2; //for save float data
	public	float					f3; //for save float data
	public	float					f4; //for save float data
	public	bool					b1; //for save bool  data
	public	bool					b2; //for save bool  data2
	public  int  soullinkAdder; //for save soullinkAdder data
	
}
