// Stand-in for the robot hero controller: walks and flies from the axes, combat stance, landing and picking up a person; HeroCamera's limits.
using System.Collections;
using UnityEngine;

public class HeroCtrl : MonoBehaviour
{
    public delegate void FlyingStopped();
    public static event FlyingStopped RobotFlyingStopped;

    const float MoveSpeed = 6f;

    /// <summary>Stick input, read from the Horizontal and Vertical axes each frame.</summary>
    public float h, v;
    /// <summary>True while flying.</summary>
    public bool doFly;
    /// <summary>Each change to true toggles the combat stance.</summary>
    public bool doCombat;
    /// <summary>Seconds from the start of the pick-up to the person being in hand.</summary>
    public float pickUpTime = 1f;
    /// <summary>Height above the take-off point that flying climbs to.</summary>
    public float flyingHeight = 20f;
    bool combatHeld;
    float takeOffY;

    void Update()
    {
        h = Input.GetAxis("Horizontal");
        v = Input.GetAxis("Vertical");
        transform.Translate(new Vector3(h, 0, v) * MoveSpeed * Time.deltaTime);
        if (doFly)
        {
            Vector3 position = transform.position;
            position.y = System.Math.Min(position.y + MoveSpeed * Time.deltaTime, takeOffY + flyingHeight);
            transform.position = position;
        }
        if (doCombat && !combatHeld)
        {
            Animator animator = GetComponentInChildren<Animator>();
            if (animator) animator.SetBool("Combat", !animator.GetBool("Combat"));
        }
        combatHeld = doCombat;
    }

    public bool PlayerState() => doFly;

    /// <summary>Takes off: while doFly the robot climbs at its move speed to flyingHeight above here.</summary>
    public void StartFlying()
    {
        takeOffY = transform.position.y;
        doFly = true;
    }

    /// <summary>Lands when flying, back on the take-off height: raises RobotFlyingStopped and sends Landed to this object.</summary>
    public void StopFlying()
    {
        if (!doFly) return;
        doFly = false;
        transform.position = new Vector3(transform.position.x, takeOffY, transform.position.z);
        RobotFlyingStopped?.Invoke();
        SendMessage("Landed");
    }

    /// <summary>Plays the pick-up; its end sends PersonPickedUp, as the clip's event would.</summary>
    public void PickUpPerson()
    {
        SetStance("Carry", true);
        StartCoroutine(PickingUp());
    }

    IEnumerator PickingUp()
    {
        yield return new WaitForSeconds(pickUpTime);
        SendMessage("PersonPickedUp");
    }

    /// <summary>Leaves carrying and combat.</summary>
    public void GotoNormalMode()
    {
        doCombat = false;
        SetStance("Carry", false);
        SetStance("Combat", false);
    }

    void SetStance(string stance, bool value)
    {
        Animator animator = GetComponentInChildren<Animator>();
        if (animator) animator.SetBool(stance, value);
    }
}

public class HeroCamera : MonoBehaviour
{
    public float minAngleY = -60f, maxAngleY = 60f;
}
