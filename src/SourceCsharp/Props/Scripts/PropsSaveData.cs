/*
 * Serializable snapshot of one prop: floats x, y, z, three flags, and generic int, bool and list
 * slots that each prop subclass fills with its own state.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PropsSaveData
{
	public float x;

	public float y;

	public float z;

	public bool active;

	public bool enable;

	public bool spawned;

	public int i1;

	public int i2;

	public bool b1;

	public List<int> iList1;

	public List<float> fList1;

	public List<float> fList2;
}
