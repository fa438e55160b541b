using UnityEngine;

// The store panel; the game shows and hides its object.
public class StorePanelController : MonoBehaviour
{
}
