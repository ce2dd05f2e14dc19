/*
 * Shows a friend's event icon for this item. Update creates the icon from the PopulationGroup data
 * once the item is within 100 units ahead of the player car along z. It destroys the icon after
 * the car is 10 units past. iconCreated stays set, so the icon appears at most once.
 */
using UnityEngine;

public class GameItem_Friend : GameItem
{
    bool iconCreated = false;

    EventIcon eventIcon = null;

    void Awake()
    {
    }

    void Update()
    {
        if (!iconCreated)
        {
            if(transform.position.z<GameMode.Instance.car.trans.position.z+100)
            {
                iconCreated = true;
                var data = GetComponent<PopulationGroup>();
                eventIcon = EventIcon.createEventIcon(icon, gameObject.transform.position, null, transform);
                eventIcon.changeVisuals(data.FaceTexture, data.FriendName.ToUpperInvariant(), data.Point);

            }
        }

        if (eventIcon != null && iconCreated)
        {
            if(transform.position.z<GameMode.Instance.car.trans.position.z-10)
            {
                Destroy(eventIcon.gameObject);
                eventIcon = null;
            }
        }
    }

}
