/*
 * Serializable bomb state holding the armed flag, attack and range, written by Bomb.save.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class BombData
{
    public bool explode = false;

    public float bombAtk;
    public float bombRange;
}
