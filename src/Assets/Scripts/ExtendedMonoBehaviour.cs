using UnityEngine;

public class ExtendedMonoBehaviour : MonoBehaviour
{
    // turns the object on; with andChildren every object below it too
    public void ActivateObjectAndChildren(bool andChildren)
    {
        SetActive(gameObject, true, andChildren);
    }

    // turns the object off; with andChildren every object below it too
    public void DeactivateObjectAndChildren(bool andChildren)
    {
        SetActive(gameObject, false, andChildren);
    }

    private static void SetActive(GameObject obj, bool active, bool andChildren)
    {
        if (andChildren)
        {
            foreach (Transform child in obj.transform)
            {
                SetActive(child.gameObject, active, true);
            }
        }
        obj.SetActive(active);
    }
}
