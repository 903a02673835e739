/*
 * Shows a player-number mark, one-based, at a given world position, and hides it again on request.
 */
using UnityEngine;

public class HunterMark : MonoBehaviour
{
	public tk2dTextMesh text;
	
	public void show(int playerId,Vector2 pos)
	{
		text.text = playerId + 1 + "";
		transform.position = pos;
		gameObject.SetActive(true);
	}
	
	public void hide()
	{
		gameObject.SetActive(false);
	}
}
