/*
 * Keeps one component per type id string in static tables and either hands it out or arranges for
 * it to exist. A caller can register a component itself, create one on a new GameObject from the
 * type name, or queue an asynchronous Resources load. A caller that gets null back can leave a
 * callback, which fires with the component once it is registered, created or loaded. The static
 * methods only queue loads and reparenting. Both run later in the Update of an InstantiatorManager
 * placed in the scene, which moves each queued object under its own transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InstantiatorManager : MonoBehaviour
{
    /// <summary>
    /// Scratch holders shared by GetInstanceOfType and the load coroutine; they only carry the
    /// newest object across a few consecutive lines.
    /// </summary>
    private static GameObject goScratch;
    private static Component compScratch;

    /// <summary>
    /// Maps a type id to its registered component. A key mapped to null is a placeholder for a
    /// queued Resources load, and callers treat it as not yet available.
    /// </summary>
    private static Dictionary<string, Component> compIdToComponentHash = new Dictionary<string, Component>();
    /// <summary>
    /// Callbacks waiting on a type id, run in list order with the component once it arrives.
    /// </summary>
    private static Dictionary<string, List<System.Action<Component>>> compIdToCallbackHash = new Dictionary<string, List<System.Action<Component>>>();

    /// <summary>
    /// Components waiting for Update to move them under this object's transform.
    /// </summary>
    private static List<Component > delayedParentingList = new List<Component>();

    /// <summary>
    /// Type ids whose Resources load is queued; Update starts one coroutine per entry and empties
    /// the list.
    /// </summary>
    private static List<string> delayedIdsToCoroutineLoad = new List<string>();
    /// <summary>
    /// Per queued type id, whether the loaded object should be parented; written by
    /// GetInstanceOfTypeFromResources and read by the coroutine.
    /// </summary>
    private static Dictionary<string, bool> delayedParentToInstantiatorRootList = new Dictionary<string, bool>();

    /// <summary>
    /// When true, a type id's callbacks are dropped after firing once; when false they stay and
    /// fire again on a later registration of the same id.
    /// </summary>
    public static bool deleteCallbacksAfterUse = true;

    public static void RegisterInstance(string typeId, Component comp)
    {
        // Defaults: a second registration of the id destroys the incoming object, and nothing is
        // queued for parenting.
        RegisterInstance(typeId, comp, true, false);
    }

    public static void RegisterInstance(string typeId, Component comp, bool destroyDuplicates, bool parentToInstantiatorRoot)
    {

        // A non-null entry wins, so the new component is never stored and callbacks do not run
        // again; a null placeholder from a pending load falls through and is replaced.
        if (compIdToComponentHash.ContainsKey(typeId) && compIdToComponentHash[typeId] != null)
        {
            Debug.LogWarning("InstantiatorManager: Tried to Register Instance of " + typeId + " , but instance is already registered !");
            if (destroyDuplicates)
            {
                Debug.LogWarning("InstantiatorManager: Deleting duplicate of " + typeId + " !");
                // Destroys the whole GameObject of the incoming duplicate, not only the component.
                Destroy(comp.gameObject);
            }
        }

        else {

            if (compIdToComponentHash.ContainsKey(typeId))
            {
                compIdToComponentHash[typeId] = comp;
            }
			
			else {
				compIdToComponentHash.Add(typeId, comp);
			}

            if (parentToInstantiatorRoot)
            {
                delayedParentingList.Add(comp);
            }

            // Pending callbacks receive the component right away, in the order they were added.
            if (compIdToCallbackHash.ContainsKey(typeId) && compIdToCallbackHash[typeId] != null)
            {
                int len = compIdToCallbackHash[typeId].Count;
                for (int i = 0; i < len; i++)
                {
                    compIdToCallbackHash[typeId][i](comp);
                }
                if (deleteCallbacksAfterUse)
                {
                    compIdToCallbackHash[typeId].Clear();
                    compIdToCallbackHash.Remove(typeId);
                }
            }
        }
    }
	
	/// <summary>
	/// Returns the registered component, or null while none exists. The first request with
	/// createIfDoesntExist stores a null placeholder, keeps the callback and parenting choice, and
	/// queues the id for Update to load. Later requests while the load is pending only add their
	/// callback. Without createIfDoesntExist nothing is loaded, and the callback waits for some
	/// other registration.
	/// </summary>
	public static Component GetInstanceOfTypeFromResources(string typeId, bool createIfDoesntExist, System.Action<Component> callback, bool parentToInstantiatorRoot)
	{
		
		if (compIdToComponentHash.ContainsKey(typeId) && compIdToComponentHash[typeId] != null)
		{
			return compIdToComponentHash[typeId];
		}
		else {
			
            if ( !compIdToComponentHash.ContainsKey(typeId) && createIfDoesntExist)
			{
				// The placeholder makes the containment check fail on later calls, so each id is
				// queued for loading only once.
				compIdToComponentHash.Add(typeId, null);
				
				//attach callback
				if (!compIdToCallbackHash.ContainsKey(typeId)) 
				{
				compIdToCallbackHash.Add(typeId, new List <System.Action<Component>>());
				// A null callback is stored here too; the load coroutine skips null entries when
				// it fires them.
				compIdToCallbackHash[typeId].Add(callback);
				}
			else {
				compIdToCallbackHash[typeId].Add(callback);
			}
				delayedParentToInstantiatorRootList.Add(typeId, parentToInstantiatorRoot);
				delayedIdsToCoroutineLoad.Add(typeId);
			}
            
			else if (callback != null) {
			
				//attach callback
				if (!compIdToCallbackHash.ContainsKey(typeId)) 
				{
				compIdToCallbackHash.Add(typeId, new System.Collections.Generic.List <System.Action<Component>>());
				compIdToCallbackHash[typeId].Add(callback);
				}
				else {
					compIdToCallbackHash[typeId].Add(callback);
				}
			}
            
			
			return null;
		}
	}
	
	
	//COROUTINE LOAD
	
	private IEnumerator DoAttemptAsynchLoadFromPaths(string typeId)
	{
		// Tries each path from GetLoadPaths in order until one yields an asset. For "Enemy" it
		// tries "Enemy", then "Prefabs/Enemy"; if both miss, the third slot is null, so it stops
		// and logs both misses in one warning.
		int i = 0;
		
		string[] paths = GetLoadPaths(typeId);
		
		string loadAttemptsStrings = "";
        
		while (true)
		{
		 ResourceRequest request = Resources.LoadAsync(paths[i]);
				
					yield return request.isDone;
				
				
					if (request.asset != null)
					{
						goScratch = Instantiate(request.asset ) as GameObject;
						// Looks the component up by the type id string, so the prefab root must
						// carry a component of that name for compScratch to be non-null.
						compScratch = goScratch.GetComponent(typeId);
						goScratch.name = goScratch.name + "(InstantiatorManager Loaded)";
						
                        // The key is always present, because an id only enters the load queue
                        // right after this flag is stored.
                        if (delayedParentToInstantiatorRootList[typeId])
                        {
                            delayedParentingList.Add(compScratch );
                        }
                        
						//callback
						if (compIdToCallbackHash.ContainsKey(typeId)) 
						{
                            int len = compIdToCallbackHash[typeId].Count;
                            for(int i2 = 0; i2 < len; i2++)
							{
                                if (compIdToCallbackHash[typeId][i2] != null)
                                {
                                    compIdToCallbackHash[typeId][i2](compScratch);
                                }
							}
                            if (deleteCallbacksAfterUse)
                            {
                                compIdToCallbackHash[typeId].Clear();
                                compIdToCallbackHash.Remove(typeId);
                            }
						}
						
						break;
					}
					else {
						loadAttemptsStrings = loadAttemptsStrings + "InstantiatorManager: Could not find resource at path: " + paths[i] + "\n";
						 
						 i++;
						 // Stops after the last slot or at the first null slot, so only filled
						 // path entries are tried.
						 if (i == paths.Length || paths[i] == null) 
						 {
							Debug.LogWarning(loadAttemptsStrings + "\n InstantiatorManager: Could not find resource: " + typeId + " from paths given!");
							break;
						 }
					}
		}
		}
	
	
	
	public static Component GetInstanceOfType(string typeId, bool createIfDoesntExist, System.Action<Component> callback)
    {
		// Created objects are parented under the manager by default.
		return GetInstanceOfType(typeId, createIfDoesntExist, callback, true);
	}
	
	
    /// <summary>
    /// Returns the registered component. With createIfDoesntExist and no usable entry, it builds a
    /// GameObject, adds the named component, stores it, queues parenting and fires waiting
    /// callbacks; otherwise it only keeps the callback and returns null.
    /// </summary>
    public static Component GetInstanceOfType(string typeId, bool createIfDoesntExist, System.Action<Component> callback, bool parentToInstantiatorRoot)
    {
       
         if (compIdToComponentHash.ContainsKey(typeId) && compIdToComponentHash[typeId] != null)
        {
            return compIdToComponentHash[typeId];
        }
        
        else if ((createIfDoesntExist && !compIdToComponentHash.ContainsKey(typeId)) || (createIfDoesntExist && compIdToComponentHash.ContainsKey(typeId) && compIdToComponentHash[typeId] == null ))
        {
            // Reached when the id is absent or holds only a null placeholder, so it also replaces
            // a pending Resources placeholder.
            goScratch = new GameObject( typeId + "(InstantiatorManager Createad)");
            // System.Type.GetType resolves typeId as a type name, so typeId has to name a
            // Component type that this lookup can find.
            compScratch = goScratch.AddComponent(System.Type.GetType(typeId));
            if (compIdToComponentHash.ContainsKey(typeId))
            {
                compIdToComponentHash[typeId] = compScratch;
            }
            else {
                compIdToComponentHash.Add(typeId, compScratch);
            }

            if (parentToInstantiatorRoot)
            {
                delayedParentingList.Add(compScratch);
            }

            if (compIdToCallbackHash.ContainsKey(typeId) && compIdToCallbackHash[typeId] != null)
            {
                int len = compIdToCallbackHash[typeId].Count;
                for (int i = 0; i < len; i++)
                {
                    compIdToCallbackHash[typeId][i](compScratch);
                }
                if (deleteCallbacksAfterUse)
                {
                    compIdToCallbackHash[typeId].Clear();
                    compIdToCallbackHash.Remove(typeId);
                }
            }
           
            return compScratch;
        }
        
        else if (callback != null)
        {
            //attach callback
            if (!compIdToCallbackHash.ContainsKey(typeId))
            {
                compIdToCallbackHash.Add(typeId, new System.Collections.Generic.List<System.Action<Component>>());
                compIdToCallbackHash[typeId].Add(callback);
            }
            else {
                compIdToCallbackHash[typeId].Add(callback);
            }
        }

        
        return null;
    }

	
  
	
	/// <summary>
	/// Six slots, of which only the first two are filled; the coroutine stops at the first null
	/// slot.
	/// </summary>
	private string[] GetLoadPaths(string typeId)
	{
        string[] paths = new string[6];
        paths[0] = typeId ;
        paths[1] = "Prefabs/" + typeId ;

        return paths;
    }

    /// <summary>
    /// Fields reused as loop state by Update; the first loop declares its own local i, and the
    /// second uses this field.
    /// </summary>
    private int len;
    private int i;

    // Update is called once per frame
    void Update()
    {
        // Loads start newest first, and each id leaves the queue as its coroutine starts, so it is
        // started once per queueing.
        len = delayedIdsToCoroutineLoad.Count;
        if (len > 0)
        {
            for (int i = len - 1; i > -1; i--)
            {
                StartCoroutine(DoAttemptAsynchLoadFromPaths(delayedIdsToCoroutineLoad[i]));
                delayedIdsToCoroutineLoad.Remove(delayedIdsToCoroutineLoad[i]);
            }
        }

        len = delayedParentingList.Count;
        if ( len > 0)
        {
            // Walks backwards so that removals do not shift entries not yet visited.
            for ( i = len-1; i > -1; i--)
            {
                // A destroyed Unity object compares equal to null, so this catches components
                // destroyed before this frame.
                if (delayedParentingList[i] == null)
                {
                    delayedParentingList.RemoveAt(i);
                    Debug.LogWarning("InstantiatorManager: component was deleted before GameObject could be parented!");
                    continue;
                }
                // Each queued object moves under this manager and is reset to the local origin,
                // identity rotation and unit scale, dropping its previous placement.
                delayedParentingList[i].transform.parent = transform;
                delayedParentingList[i].transform.localPosition = Vector3.zero;
                delayedParentingList[i].transform.localRotation = Quaternion.identity;
                delayedParentingList[i].transform.localScale = Vector3.one;

                delayedParentingList.Remove(delayedParentingList[i]);
            }
        }
    }

    /// <summary>
    /// Removes one matching callback for the id, or does nothing if none is waiting.
    /// </summary>
    public static void RemoveCallback(string typeId, System.Action<Component> callback)
    {
        if (compIdToCallbackHash.ContainsKey(typeId) && compIdToCallbackHash[typeId] != null)
        {
            compIdToCallbackHash[typeId].Remove(callback);
        }
    }
}
