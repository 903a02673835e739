using UnityEngine;
using System.Collections.Generic;

/// <summary>The art of the tutorial pages, shared by the tutorial overlays.</summary>
public class TheFirst_Resources : MonoBehaviour
{
	public List<Sprite> resouces = new List<Sprite>();
}
