/*
 * A component with only an empty public constructor.
 */
using SmartLocalization;
using UnityEngine;
using Facebook;

public class FacebookOptions : MonoBehaviour
{

    public FacebookOptions()
    {
    }
}
