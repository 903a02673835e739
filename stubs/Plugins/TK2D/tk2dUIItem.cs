// Stands in for 2D Toolkit's tk2dUIItem, a touchable UI item; the game only turns it on and off (enabled).
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
}
