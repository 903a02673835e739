/*
 * Lets the boss refuse statuses whose integer ids appear in its ignore list. It requires
 * setup_IgnoreStatus to have run first.
 */
using System.Linq;
using UnityEngine;
using System;

public partial class CommonBoss : Monster
{
	protected void setup_IgnoreStatus(CommonBoss_StatusData data)
	{
		data_IgnoreStatus = data;
	}

	private bool canApplyStatus(CoinsStatus.status status)
	{
		return !data_IgnoreStatus.status.Contains((int)status);
	}
}
