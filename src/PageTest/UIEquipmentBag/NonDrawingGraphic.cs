using UnityEngine.UI;

/// <summary>
/// A graphic that draws nothing: it only catches the touches on its area
/// </summary>
public class NonDrawingGraphic : Graphic
{
	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
	}
}
