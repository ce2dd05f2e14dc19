/*
 * Exposes the most recently awakened instance through a static Instance; Start calls Init, but
 * Init and LogInOut have empty bodies.
 */
using UnityEngine;
using Facebook;
using SmartLocalization;

public class FacebookLoginOut : MonoBehaviour
{
    public UILabel statusLabel;

    private static FacebookLoginOut instance;

    public static FacebookLoginOut Instance
    {
        get
        {
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public void Awake()
    {
        instance = this;
    }

	public void Start ()
	{
        Init();
	}

    public void Init()
    {
    }
    
    public void LogInOut()
    {
        
    }
}
