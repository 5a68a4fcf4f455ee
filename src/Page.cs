using UnityEngine;

/// <summary>
/// One page of item buttons under a PageController.
/// </summary>
public class Page : MonoBehaviour
{
}
