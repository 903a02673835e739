/*
 * Draws two textured lines between two transforms and scrolls their textures; setup sets the ends,
 * update repositions and scrolls when called, and onHeroDie hides the object if either end is the
 * dying hero.
 */
using UnityEngine;

public class CollisionLine : MonoBehaviour
{
	public LineRenderer line;
	public LineRenderer line2;

	private Transform from;
	private Transform to;
	private float x;
	private float x2;

	private void Start ()
	{

		transform.position = new Vector3(0, 0, -1);

		// Each line gets its own new material, so offsets and tiling set in update touch only that
		// line.
		Material m = new Material( Shader.Find("Mobile/Particles/Additive") );
		m.mainTexture = Common.GetTexture("EffectsFX/Textures/line_01");
		line.material = m;

		Material m2 = new Material( Shader.Find("Mobile/Particles/Additive") );
		m2.mainTexture = Common.GetTexture("EffectsFX/Textures/line_02");
		line2.material = m2;

		x = 0;
		x2 = 0;
	}

	public void setup (Transform from, Transform to)
	{
		this.from = from;
		this.to = to;
	}

	public void update ()
	{
		// Converting to Vector2 drops z, so both ends sit at z 0 in world space.
		Vector2 p0 = from.position;
		Vector2 p1 = to.position;

		line.SetPosition (0, p0);
		line.SetPosition (1, p1);

		line2.SetPosition (0, p0);
		line2.SetPosition (1, p1);

		// 畫面修正特效流動
		float dis = Vector2.Distance(p0, p1);

		// Offsets wrap into [0,1): line moves 1.5 texture widths per second of fixed time, line2
		// 0.5.
		x += Time.fixedDeltaTime * 1.5f;
		x %= 1;

		x2 += Time.fixedDeltaTime / 2f;
		x2 %= 1;

		line.material.SetTextureOffset ("_MainTex", new Vector2 (x, 0.0f));
		// Tiling follows length to keep density fixed: a 16-unit line repeats line_01 twice and
		// line_02 sixteen times.
		line.material.mainTextureScale = new Vector2 ((dis / 8), 1);

		line2.material.SetTextureOffset ("_MainTex", new Vector2 (x2, 0.0f));
		line2.material.mainTextureScale = new Vector2 ((dis), 1);
	}

	public void onHeroDie (Heros hero)
	{
		if (from == hero.transform || to == hero.transform)
		{
			gameObject.SetActive (false);
		}
	}
}
