/*
 * Sizes a range marker: SetUp scales the object uniformly by factor1 and sets the material's
 * _aoeRange2 to factor2/factor1, so for example 2 and 3 give 1.5.
 */
using UnityEngine;

public class SetUpRangeDisplay : MonoBehaviour {

	/// <summary>
	/// Sets up.
	/// </summary>
	/// <param name="factor1">前段</param>
	/// <param name="factor2">後段，一定要比前段大</param>
	public void SetUp( float factor1 , float factor2 )
	{
		MeshFilter mf = GetComponent<MeshFilter>();
		
		Mesh mesh = mf.mesh;
		
		Vector2[] uvs = mesh.uv;

		transform.localScale = new Vector3(factor1 , factor1 , factor1);

		float saveFactor = factor2/factor1;

		GetComponent<MeshFilter>().GetComponent<Renderer>().material.SetFloat("_aoeRange2" , saveFactor);
	}

}
