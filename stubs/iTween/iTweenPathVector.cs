// Stand-in for the iTween plug-in's path holder: iTweenPathVector, a named list of path nodes. Not iTween's code.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPathVector : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	// The nodes of the path with that name on an active object, or null.
	public static Vector3[] GetPath(string requestedName)
	{
		foreach (UnityEngine.Object o in FindObjectsOfType(typeof(iTweenPathVector)))
		{
			iTweenPathVector path = (iTweenPathVector)o;
			if (path.pathName == requestedName)
				return path.nodes.ToArray();
		}
		Debug.Log("iTweenPathVector: no path named " + requestedName);
		return null;
	}
}
