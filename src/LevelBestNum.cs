/*
 * Stores an array of Vector2 values as a ScriptableObject asset.
 */
using UnityEngine;

public class LevelBestNum : ScriptableObject{
	public Vector2[] bestNum;
}
