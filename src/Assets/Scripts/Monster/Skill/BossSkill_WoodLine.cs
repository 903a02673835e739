/*
 * Draws and animates textured lines between two transforms. On its first call, setup builds one
 * material per LineRenderer, pairing shaderPathList and texturePathList entries by index. On every
 * call it sets the line endpoints and texture tiling, and FixedUpdate scrolls the textures.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossSkill_WoodLine : MonoBehaviour {

	public List<LineRenderer> lineList;
	public List<string> shaderPathList;
	public List<string> texturePathList;

	private Transform from;
	private Transform to;

	private float x;
	private float x2;

	private bool setuped;

	public void setup(Transform from, Transform to) {
		if (!setuped) {
			this.transform.position = new Vector3 (0.0f, 0.0f, -1.0f);

			for (int i = 0; i < lineList.Count; i++) {
				Material m = new Material (Shader.Find ( shaderPathList[i] ));
				m.mainTexture = Common.GetTexture ( texturePathList[i] );

				lineList[i].material = m;
			}

			x = 0.0f;
			x2 = 0.0f;

			setuped = true;
		}

		this.from = from;
		this.to = to;

		Vector2 p1 = from.position;
		Vector2 p2 = to.position;

		float distance = Vector2.Distance (p1, p2);

		for (int i = 0; i < lineList.Count; i++) {
			LineRenderer lineRenderer = lineList [i];
			lineRenderer.SetPosition (0, p1);
			lineRenderer.SetPosition (1, p2);

			// Tiles the texture once per 2 world units: a 6-unit span repeats it 3 times.
			lineRenderer.material.mainTextureScale = new Vector2 (distance / 2, 1);
		}
	}

	public void FixedUpdate() {
		// x advances 1.5 per second and wraps into [0,1), so the negative offset scrolls the
		// texture continuously.
		x += Time.fixedDeltaTime * 1.5f;
		x %= 1.0f;

		x2 += Time.fixedDeltaTime / 2.0f;
		x2 %= 1.0f;

		for (int i = 0; i < lineList.Count; i++) {
			lineList[i].material.SetTextureOffset ("_MainTex", new Vector2(-x, 0.0f));
		}
	}
}
