/*
 * Stores LoginRewardData entries unwrapped, keyed by their day value cast to int, so the day
 * number is the lookup key.
 */
using UnityEngine;

public class RuntimeUserLoginRewardTable : RuntimeDBTable<LoginRewardData>
{
    public RuntimeUserLoginRewardTable() : base()
    {
    }
    public override int GetID(LoginRewardData data)
    {
        return (int)data.day;
    }
    
    public override object GetRawObject(LoginRewardData data)
    {
        return data;
    }
}
