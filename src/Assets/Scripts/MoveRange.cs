/*
 * Counts colliders inside this trigger, adding on enter and subtracting on exit; canFire is true
 * only at zero.
 */
using UnityEngine;

public class MoveRange : MonoBehaviour {
    private int count;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        count++;
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        count--;
    }

    public bool canFire()
    {   
        return count == 0;
    }

    /// <summary>
    /// If colliders are still inside when this runs, their later exits push the count below zero.
    /// </summary>
    public void reset()
    {
        count = 0;
    }
}
