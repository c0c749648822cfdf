/*
 * Holds a tile's number, which InstantiateTiles sets.
 */
using UnityEngine;

public class FloatValue : MonoBehaviour {
	public float tileValue;
}
