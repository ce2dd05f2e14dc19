// Stand-in for NGUI's UIWidgetContainer: the base of NGUI's interactive controls.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
