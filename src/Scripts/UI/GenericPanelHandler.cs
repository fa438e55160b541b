using UnityEngine;

// Base of the in-game panels: a panel is hidden (its object off) until shown, and
// blocks its input while hidden. Showing turns the object on, so the panel's
// OnEnable runs.
public class GenericPanelHandler : MonoBehaviour
{
    protected bool _isBlocked = true;

    // called at the end of the panel's Awake
    protected void Init(string panelName)
    {
        HideImmidiate();
    }

    public void Show()
    {
        OnShowBegin();
        _isBlocked = false;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        HideImmidiate();
    }

    public void HideImmidiate()
    {
        _isBlocked = true;
        gameObject.SetActive(false);
    }

    protected virtual void OnShowBegin()
    {
    }

    public bool isShown
    {
        get { return !_isBlocked; }
    }
}
