/*
 * Draws two textured lines from one transform to another and scrolls their textures. Callers must
 * call setup and setHero before update, which reads from, to and hero. Because update is lowercase
 * and Unity's messages are case-sensitive, Unity never calls it, so other code must drive it.
 * onHeroDie deactivates the object when either endpoint is the dying hero.
 */
using UnityEngine;
public class SixStarCollisionLineCorntrol : MonoBehaviour {
	public LineRenderer line;
	public LineRenderer line2;
	private Transform from;
	
	private Transform to;
	
	private float x;
	
	private float x2;
	
	public float Xspeed;

	public float x2speed;

	private Heros hero;
	// Use this for initialization
	void Start () {
		transform.position = new Vector3(0,0,-1);
		
		
		Material lineMaterial = new Material (Shader.Find ("Mobile/Particles/Alpha Blended"));
		lineMaterial.mainTexture = Common.GetTexture("EffectsFX/Textures/line_03");
		line.material = lineMaterial;
		
		
		Material lineMaterial2 = new Material (Shader.Find ("Mobile/Particles/Additive" ));
		lineMaterial2.mainTexture = Common.GetTexture("EffectsFX/Textures/line_02");
		line2.material = lineMaterial2;
		
		x = 0;
		
		x2 = 0;
	}
	public void setup(Transform from,Transform to){
		this.from = from;
		
		this.to = to;
	}
	public void setHero(Heros hero){
		this.hero = hero;
	}
	public Heros getHero(){
		return hero;
	}
	public void update () {
		if (this.hero.gameObject.activeSelf) {
			// x2speed is the divisor in the x2 step, so 0 is replaced by 1 to keep that offset
			// finite.
			if (this.x2speed==0) 
			{
				this.x2speed = 1f;
			}
			Vector2 fromV = from.position;

			Vector2 toV = to.position;
		
			line.SetPosition(0,fromV);
		
			line.SetPosition(1,new Vector3(toV.x,toV.y,0));
		
			line2.SetPosition(0,fromV );
			line2.SetPosition(1,new Vector3(toV.x,toV.y,-0.01f));
		
			float height = Vector2.Distance(fromV,toV)  ;
		
			// The offsets wrap into 0..1; for example, Xspeed 2 with a fixedDeltaTime of 0.02 adds
			// 0.04 per call.
			x += Time.fixedDeltaTime *Xspeed;
			x %= 1;
		
			x2 += Time.fixedDeltaTime / x2speed;
			x2 %= 1;
		
		
			line.material.SetTextureOffset("_MainTex", new Vector2 (x, 0));
			// Tiling follows the line's length: a distance of 16 repeats the texture twice on line
			// and eight times on line2.
			line.material.mainTextureScale = new Vector2 (height /8, 1f);
		
			line2.material.SetTextureOffset("_MainTex", new Vector2 (x2, 0));
			line2.material.mainTextureScale = new Vector2 (height /2, 1f);
		} else {
			line.SetPosition(0,new Vector3(0, 0, 0));
			line2.SetPosition(0,new Vector3(0, 0, 0));
			line.SetPosition(1,new Vector3(0, 0, 0));
			line2.SetPosition(1,new Vector3(0, 0, 0));
		}
	}
	public void onHeroDie(Heros hero){
		if (from==hero.transform || to== hero.transform) {
			this.gameObject.SetActive(false);
	    }
	
	}
}
