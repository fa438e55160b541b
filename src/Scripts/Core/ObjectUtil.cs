/*
 * Collects every descendant GameObject depth first, each child followed by its own descendants;
 * the starting object itself is excluded.
 */
using UnityEngine;
using System.Collections;

public class ObjectUtil : MonoBehaviour {

	public static ArrayList ListAllChildren(GameObject obj, ArrayList objList = null)
	{
		
		if (objList == null) objList = new ArrayList ();
		
		foreach (Transform child in obj.transform)
 		{
			objList.Add(child.gameObject);
			
			ListAllChildren(child.gameObject, objList);
  		}
		
		return objList;
	}
}
