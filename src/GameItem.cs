/*
 * Base pickup: onPlayerCarEnter runs the overridable action at most once, by disabling the
 * collider right after; the base action does nothing.
 */
using UnityEngine;

public class GameItem : MonoBehaviour
{
    public float change = 0.0f;
    public GameObject icon;

    public void onPlayerCarEnter()
    {
        if (GetComponent<Collider>().enabled)
        {
            action();
            GetComponent<Collider>().enabled = false;
        }
    }
    public virtual void action()
    {

    }
}
