/*
 * Serializable holder for a flag, a flag list and three float lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable()]
public class CommonBossData
{
	public bool b1;
	public List<bool> b2;
	public List<float> fList1;
	public List<float> fList2;
	public List<float> fList3;
}
