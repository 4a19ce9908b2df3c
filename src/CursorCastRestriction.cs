using UnityEngine;

/// <summary>
/// Restricts casting if the cursor is currently over a restricted object
/// </summary>
public class CursorCastRestriction : MonoBehaviour
{
    [SerializeField]
    private bool onEnterSetRestrictionTo;

    /// <summary>
    /// Property to get if casting is currently restricted
    /// </summary>
    public bool Restricted { get; private set; }

    #region Unity Callbacks

    private void Awake()
    {
        GameManager.Cursor.CastRestriction = this;
    }

    private void OnDestroy()
    {
        if (!Singleton.IsApplicationClosing)
        {
            GameManager.Cursor.CastRestriction = null;
        }
    }

    private void OnMouseEnter()
    {
        Restricted = onEnterSetRestrictionTo;
    }

    private void OnMouseExit()
    {
        // Exit always sets the opposite of enter, so the value starts false until the first mouse
        // enter.
        Restricted = !onEnterSetRestrictionTo;
    }

    #endregion
}
