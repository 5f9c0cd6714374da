/*
 * Stand-in for the iTweenPath editor component: a named list of path nodes that
 * iTweenPath.GetPath hands to iTween.
 */
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string requestedName)
	{
		foreach (iTweenPath path in FindObjectsOfType(typeof(iTweenPath)))
			if (path.pathName == requestedName) return path.nodes.ToArray();
		Debug.Log("No path with that name exists! Are you sure you wrote it correctly?");
		return null;
	}
}
