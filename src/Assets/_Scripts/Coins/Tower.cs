/*
 * Empty Coins subclass with no members of its own.
 */
using UnityEngine;

public class Tower : Coins
{
}
