/*
 * Static 2D range tests that use only x and y, so z is ignored. Reach is half the range plus a
 * quarter of the target's coinSize. Ranged attackers also need a minimum distance, which makes a
 * ring. CheckInSweetDistance returns a hit multiplier of 1, 2 or 3, and passive-skill params can
 * widen the windows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class Ranger
{
    /// <summary>
    /// Default extra margin for a melee double hit; a passive can replace it.
    /// </summary>
    private const float meleeSweetDistance = 0.2f;
    private const float meleeSweetDistance2 = -0.01f;
    /// <summary>
    /// Default half-width of the ranged three-hit window; passives add to it.
    /// </summary>
    private const float rangeSweetDistance = 0.3f;

    /// <summary>
    /// Uses scale as the radius whatever the attack type.
    /// </summary>
    public static bool checkInRangeScale(Props attacker, BattleObject target)
    {
        return CheckInRange(attacker.scale, attacker.transform.position, target.transform.position, target.coinSize);
    }

    /// <summary>
    /// Any attack type other than MELEE, RANGE or MAGE is never in range.
    /// </summary>
    public static bool checkInRange(Props attacker, BattleObject target)
    {
        if (attacker.attackType == Coins.AttackType.MELEE)
        {
            return CheckInRange(attacker.range1, attacker.transform.position, target.transform.position, target.coinSize);
        }
        else if (attacker.attackType == Coins.AttackType.RANGE)
        {
            return CheckInRange(attacker.range1, attacker.range2, attacker.transform.position, target.transform.position, target.coinSize);
        }
        else if (attacker.attackType == Coins.AttackType.MAGE)
        {
            return CheckInRange(attacker.range1, attacker.transform.position, target.transform.position, target.coinSize);
        }
        return false;
    }

    public static bool CheckInRange(Coins attacker, BattleObject target)
    {   
        if (attacker.attackType == Coins.AttackType.MELEE)
        {
            return CheckInRange(attacker.rangeFactor, attacker.transform.position, target.transform.position, target.coinSize);
        }
        else if (attacker.attackType == Coins.AttackType.RANGE)
        {
            return CheckInRange(attacker.rangeFactor, attacker.rangeFactor2, attacker.transform.position, target.transform.position, target.coinSize);
        }
        else if (attacker.attackType == Coins.AttackType.MAGE)
        {
            return CheckInRange(attacker.rangeFactor, attacker.transform.position, target.transform.position, target.coinSize);
        }
        return false;
    }

    /// <summary>
    /// For example, radius 2 and targetSize 1 give a reach of 1 + 0.25 = 1.25, so a distance of 1.2
    /// is in range.
    /// </summary>
    public static bool CheckInRange(float radius, Vector3 attackerPos, Vector3 targetPos, float targetSize) {
        if (Vector2.Distance (new Vector2 (attackerPos.x, attackerPos.y), new Vector2 (targetPos.x, targetPos.y)) <= radius / 2.0f + targetSize / 4.0f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// For example, radius 4, radius2 2 and size 1 accept distances from 0.75 up to 2.25.
    /// </summary>
    public static bool CheckInRange(float radius, float radius2, Vector3 attackerPos, Vector3 targetPos, float targetSize)
    {
        if (Vector2.Distance(new Vector2(attackerPos.x, attackerPos.y), new Vector2(targetPos.x, targetPos.y)) <= radius / 2.0f + targetSize / 4.0f
            && Vector2.Distance(new Vector2(attackerPos.x, attackerPos.y), new Vector2(targetPos.x, targetPos.y)) >= radius2 / 2.0f - targetSize / 4.0f)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Roles swap here: the circle's radius is the reach and the coin's size is treated as the
	/// target size.
	/// </summary>
	public static bool CheckInRange(Coins theCoin, MagicCircle target)
	{
		Vector3 attackerPos = theCoin.transform.position;
		float targetSize = (float)theCoin.coinSize;
		Vector3 targetPos = target.transform.position;
		float radius = target.radius;

		return CheckInRange (radius, attackerPos, targetPos, targetSize);
	}

    public static bool CheckInRange(Coins theCoin, MonsterMagicCircle target)
    {
        Vector3 attackerPos = theCoin.transform.position;
        float targetSize = (float)theCoin.coinSize;
        Vector3 targetPos = target.transform.position;
        float radius = target.radius;

        return CheckInRange(radius, attackerPos, targetPos, targetSize);
    }

    public static int CheckInSweetDistance(Coins attacker, BattleObject target)
    {
        float dis = Vector2.Distance(new Vector2(attacker.transform.position.x, attacker.transform.position.y), new Vector2(target.transform.position.x, target.transform.position.y));

        if (attacker.attackType == Coins.AttackType.MELEE)
        {
            // Each matching passive replaces the value rather than adding, so the last one wins. A
            // missing "param" gives 0.
            float meleeDoubleHitRange = meleeSweetDistance;
            foreach (PassiveSkills ps in attacker.passiveList)
            {
                Dictionary<string, object> passiveList = ps.param as Dictionary<string, object>;
                if (passiveList.ContainsKey("meleeDoubleHitRange"))
                {
                    Dictionary<string, object> meleeRange = passiveList["meleeDoubleHitRange"] as Dictionary<string, object>;
                    meleeDoubleHitRange = Parser.JsonParse<float>(meleeRange.ContainsKey("param") ? meleeRange["param"] : 0);
                }
            }
            // For example, two coins of size 1 with margin 0.2 double-hit below a distance of 0.7.
            if ((float)attacker.coinSize / 4.0f + (float)target.coinSize / 4.0f + meleeDoubleHitRange > dis)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

        if (attacker.attackType == Coins.AttackType.RANGE)
        {
            // Reset on every ranged check, so the flag reflects only this call.
            attacker.IsThreeHit = false;
            // Midpoint of the ring. For example, rangeFactor 4 and rangeFactor2 2 give (2 + 1) / 2
            // = 1.5.
            float sweetSpot = ((float)attacker.rangeFactor / 2.0f + (float)attacker.rangeFactor2 / 2.0f) / 2.0f;
            float rangeDoubleHitRange = rangeSweetDistance;
            foreach (PassiveSkills ps in attacker.passiveList)
            {
                Dictionary<string, object> passiveList = ps.param as Dictionary<string, object>;
                if (passiveList.ContainsKey("rangeDoubleHitRange"))
                {
                    float rangeBonus;

                    Dictionary<string, object> rangeRange = passiveList["rangeDoubleHitRange"] as Dictionary<string, object>;
                    rangeBonus = Parser.JsonParse<float>(rangeRange.ContainsKey("Range") ? rangeRange["Range"] : 0);

                    rangeDoubleHitRange += rangeBonus;
                }
            }
            // For example, a window of 0.3 and a distance of 1.7 give |0.2| < 0.3, so the result
            // is 3.
            if (Mathf.Abs(dis - sweetSpot) < rangeDoubleHitRange)
            {
                foreach (PassiveSkills ps in attacker.passiveList)
                {
                    Dictionary<string, object> passiveList = ps.param as Dictionary<string, object>;
                    if (passiveList.ContainsKey("threeHitBuff"))
                    {
                        Dictionary<string, object> threeHitBuffList = passiveList["threeHitBuff"] as Dictionary<string, object>;
                        float threeHitBuff = (threeHitBuffList.ContainsKey("factor") ? Parser.JsonParse<float>(threeHitBuffList["factor"]) : 0) ;
                        // Added on every qualifying call, so repeated three-hits keep growing
                        // TotalPassiveSkillDuffDamge.
                        attacker.TotalPassiveSkillDuffDamge += threeHitBuff;
                    }
                }

                attacker.IsThreeHit = true;
                return 3;
            }
        }

        return 1;
    }

    /// <summary>
    /// Props use a fixed 0.3 window with no passives; melee props always get 1.
    /// </summary>
    public static int CheckInSweetDistance(Props attacker, BattleObject target)
    {
        float dis = Vector2.Distance(new Vector2(attacker.transform.position.x, attacker.transform.position.y), new Vector2(target.transform.position.x, target.transform.position.y));

        if(attacker.attackType == Coins.AttackType.RANGE)
        {
            float sweetSpot = (attacker.range1 / 2.0f + attacker.range2 / 2.0f) / 2.0f;
            if(Mathf.Abs(dis - sweetSpot) < 0.3f)
            {
                return 3;
            }
        }
        return 1;
    }

    public static List<BattleObject> checkInRange(Vector2 pos, float r, List<BattleObject> list)
    {
        // Removes out-of-range entries from the given list in place. Walking backward keeps
        // RemoveAt from skipping items, and the same list is returned.
        for (int i = list.Count - 1 ; i>= 0 ; i--) {
			if(CheckInRange( r, pos, list[i].transform.position, list[i].coinSize ) == false){
				list.RemoveAt(i);
			}
		}
		return list;
	}
}
