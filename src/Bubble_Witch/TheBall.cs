/*
 * Props subclass whose only member, theBall, returns the instance itself.
 */
using MiniJSON;
using UnityEngine;

public class TheBall : Props
{
    public TheBall theBall { get { return this; } }
}
