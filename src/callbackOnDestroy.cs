using UnityEngine;

/// <summary>
/// Base class of CarCamera.
/// </summary>
public class callbackOnDestroy : MonoBehaviour
{
}
