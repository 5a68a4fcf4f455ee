using UnityEngine;

/// <summary>
/// Base of the item buttons on a page. LoadResource fills the button from its data.
/// </summary>
public class Item : MonoBehaviour
{
    public virtual void LoadResource()
    {
    }
}
