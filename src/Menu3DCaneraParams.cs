using UnityEngine;

/// <summary>
/// The menu's 3D camera; alphaQuad dims the 3D scene behind the credits (material float "_Alpha").
/// </summary>
public class Menu3DCaneraParams : MonoBehaviour
{
	public Renderer alphaQuad;
}
