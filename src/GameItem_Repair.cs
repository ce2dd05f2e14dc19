/*
 * Repair pickup. Its action counts a screwdriver in the race stats, grants wear immunity, shows a
 * loot icon and plays a sound.
 */
using UnityEngine;

public class GameItem_Repair : GameItem
{
    public float speedFactor = 0.5f;
    public float immunityAfterPickup = 0.5f;

    public override void action()
    {
        GameMode.Instance.raceStats.screwdriver++;
        GameMode.Instance.carwear.GrantImmunity(immunityAfterPickup);

        EventIcon.createEventIcon(icon, gameObject.transform.position, new Loot(0, change));


        SoundManager.Play("repair");
    }

    void FixedUpdate()
    {
        // Within 90 units ahead, the item moves forward at speedFactor times the car's speed, so
        // at 0.5 a car doing 40 closes in at 20.
        if (gameObject.transform.position.z - GameMode.Instance.car.transform.position.z < 90)
        {
            gameObject.transform.position += new Vector3(0, 0, GameMode.Instance.car.myspeed * speedFactor * Time.fixedDeltaTime);
        }
    }
}
