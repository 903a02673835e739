using System;

[Serializable]
public class HiddenCoinValueData
{
	public int remain;
	public float atk;
	public float def;
	public float rcv;
	public float hp;
}
