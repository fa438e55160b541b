using UnityEngine;

/// <summary>
/// Component whose Start and Update have empty bodies, so it has no effect.
/// </summary>
public class trymoving : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
