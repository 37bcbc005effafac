using UnityEngine;

/// <summary>
/// Common base of the framework's views and managers.
/// </summary>
public class Base : MonoBehaviour
{
}
