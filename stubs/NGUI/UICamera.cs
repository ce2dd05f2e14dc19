// Stand-in for NGUI's UICamera: the UI camera and the currently selected UI object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static GameObject mSelected;

	static UICamera()
	{
		Engine.onReset += delegate { mSelected = null; };
	}

	public static GameObject selectedObject
	{
		get { return mSelected; }
		set { mSelected = value; }
	}
}
