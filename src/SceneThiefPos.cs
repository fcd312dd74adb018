/*
 * Asset listing the thief's start position for each level; GameObjManager reads it at index
 * levelCaseNum-1.
 */
using UnityEngine;
using System.Collections.Generic;

class SceneThiefPos : ScriptableObject{
	public List<Vector3> thiefPos;
}
