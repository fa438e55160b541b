using UnityEngine;

public class redScreenEffect : MonoBehaviour
{
    UISprite sp;
    void Awake()
    {
        sp = this.transform.gameObject.GetComponent<UISprite>();
    }

    // Use this for initialization
    void Start()
    {
        sp.color = new Color(255, 255, 255, 255);
    }
    void OnEnable()
    {
        // Reset on every enable so the effect restarts.
        sp.color = new Color(255, 255, 255, 255);
    }
    // Update is called once per frame
    void Update()
    {
        Color a = sp.color;
        // Alpha rises by 0.1 per second, 1.0 after ten seconds.
        a.a += Time.deltaTime * 0.1f;
        sp.color = a;
    }
}
