using UnityEngine;



public class OnHItMagnet : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by all magnets. It is set on player contact and never cleared in
    /// this class.
    /// </summary>
    public static bool Hit = false;

    void Start()
    {

    }
    void Awake()
    {
      
       
    }
// a trigger that checks when the player and the booster has collided
    void OnTriggerEnter(Collider Other)
    {
        if (Other.transform.tag == "Player")
        {
            Hit = true;
        }
       
    }

}
