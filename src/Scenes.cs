/*
 * Level layout asset: it holds a count for each object type plus position lists, and
 * GameObjManager spawns the first count entries of each list. boostDir holds a z rotation for each
 * boost, in step with boostPos.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scenes : ScriptableObject {

	public int blockNum 	= 0;
	public int boostNum 	= 0;
	public int diamondNum	= 0;
	public int holeNum		= 0;
	public int rockNum		= 0;
	public int lineLRNum 	= 0;
	public int lineUDNum 	= 0;

	public List<Vector3> blockPos;
	public List<Vector3> boostPos;
	public List<int> boostDir;
	public List<Vector3> diamondPos;
	public List<Vector3> holePos;
	public List<Vector3> rockPos;
	public List<Vector3> lineLRPos;
	public List<Vector3> lineUDPos;
	
}
