/*
 * Status type with only an empty constructor and an empty Note method.
 */
using UnityEngine;

public class StatusTaunt : CoinsStatus {
	public StatusTaunt() {
	}
	public void Note() {
	}
}
