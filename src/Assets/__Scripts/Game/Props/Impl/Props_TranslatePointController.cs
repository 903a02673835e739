using System.Collections.Generic;
using UnityEngine;

// The teleport points of a map: a boss that teleports picks one of them at random.
public class Props_TranslatePointController : Props
{
	public Props_TranslatePoint GetRandomTranslatePoint()
	{
		List<Props_TranslatePoint> points = new List<Props_TranslatePoint>();
		foreach (Props p in PropsController.getInstance().propsList)
		{
			if (p is Props_TranslatePoint && p.gameObject.activeSelf)
			{
				points.Add((Props_TranslatePoint)p);
			}
		}
		return points.Count == 0 ? null : points[Random.Range(0, points.Count)];
	}
}
