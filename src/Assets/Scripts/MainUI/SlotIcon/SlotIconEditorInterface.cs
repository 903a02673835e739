/*
 * Declares an empty component whose attribute lets Unity run it in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SlotIcon_EditorOnly : iMono
{
}
