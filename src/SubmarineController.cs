/*
 * Drives an underwater vehicle each physics step. Joystick axes become six direction flags, the
 * flags move and turn the Movable object through its transform, and its height decides whether it
 * counts as underwater. Moving forward, moving back and turning work only underwater, while rising
 * and sinking work at any height up to a fixed ceiling. A static range flag set by trigger events
 * animates the rocket button. Damage lowers health, which is reported to the gameplay manager as a
 * 0 to 1 fraction.
 */
using UnityEngine;

public class SubmarineController : MonoBehaviour {

	public float healthLeft;
	/// <summary>
	/// Indexed by the current level, so it needs an entry for every level index that can load this
	/// object.
	/// </summary>
	public float[] totalHealth;
	int crntLvl;

    public Transform _Shark;
	Animator _sharkAnim;

    public GamePlayManager _GamePlayManager;
    public Transform _rocketTransform;
    public GameObject _rocket;

    public GameObject _rocketButton;

    public float ForwardSpeed;
    public float BackWardSpeed;
    public float turnSpeed;
    public float UpSpeed;
    public float DownSpeed;
    public Rigidbody Submarine;
    public GameObject Movable;
    public CnControls.SimpleJoystick Joystick;

    /// <summary>
    /// Static, so every instance shares one value; set while inside an InRange trigger and cleared
    /// on leaving it.
    /// </summary>
    public static bool isInRange;

    public bool testVar;

    public bool forward;
    public bool back;
    public bool left;
    public bool right;
    public bool up;
    public bool down;
    public bool underWater;
    public bool isBoost;

    /// <summary>
    /// ForwardSpeed as set before Start, kept so Boost can restore it.
    /// </summary>
    float defaultSpeed;

    public bool shouldHideButton = true;

	void Start(){
		_sharkAnim = _Shark.GetComponent<Animator>();
        defaultSpeed = ForwardSpeed;
        crntLvl = GameConstants.currentLevel;

        healthLeft = totalHealth[crntLvl];
    }

    /// <summary>
    /// The button handlers only set flags for FixedUpdate. The joystick code there overwrites left,
    /// right, forward and back every step, so only up and down keep their button state.
    /// </summary>
    public void DownBtnPressed()
    {
        down = true;
    }

    public void DownBtnReleased()
    {
        down = false;
    }

    public void UpBtnPressed()
    {
        up = true;
    }

    public void UpBtnReleased()
    {
        up = false;
    }

    public void ForwardBtnPressed()
    {
        forward = true;
    }

    public void ForwardBtnReleased()
    {
        forward = false;
    }

    public void BackWardBtnPressed()
    {
        back = true;
    }
    public void BackWardBtnReleased()
    {
        back = false;
    }
    public void LeftBtnPressed()
    {
        left = true;
    }
    public void LeftBtnReleased()
    {
        left = false;
    }
    public void RightBtnPressed()
    {
        right = true;
    }
    public void RightBtnReleased()
    {
        right = false;
    }

   
	void FixedUpdate () 
    {
        testVar = isInRange;
        if (isInRange)
        {
			if (_rocketButton) {
				_rocketButton.GetComponent<Animator> ().enabled = true;
			}
        }
        else
        {
			if (_rocketButton) {
				_rocketButton.GetComponent<Animator> ().enabled = false;
				// Resets the scale when the animation is switched off, so the button isn't left at
				// a mid-pulse size.
				_rocketButton.transform.localScale = new Vector3 (1, 1, 1);//Animation Effect.
			}
        }

        // An axis value at or beyond ±0.4 counts as pressed; a horizontal value of 0.3 clears both
        // left and right.
        if (Joystick.horizontalJoyStick_Movement >= 0.4f  )
        {
            RightBtnPressed();
            LeftBtnReleased();
        }
        else if(Joystick.horizontalJoyStick_Movement <= -0.4f)
        {
            LeftBtnPressed();
            RightBtnReleased(); 
        }
        else
        {
            LeftBtnReleased();
            RightBtnReleased();
        }

        if (Joystick.verticalJoyStick_Movement >= 0.4f)
        {
            ForwardBtnPressed();
            BackWardBtnReleased();
           
        }
        else if (Joystick.verticalJoyStick_Movement <= -0.4f)
        {
            BackWardBtnPressed();
            ForwardBtnReleased();
           
        }
        else
        {
            BackWardBtnReleased();
            ForwardBtnReleased();
        }


		// With no flag set the body is made kinematic so physics stops pushing it; isBoost is not
		// part of this test.
		if (up == false && down == false && right == false && left == false &&  forward == false && back == false) {
			Movable.GetComponent<Rigidbody> ().isKinematic = true;
		} else {
			Movable.GetComponent<Rigidbody> ().isKinematic = false;
		}


        // Movement runs before the height check below, so this step uses the underwater state from
        // the previous step; on the first step it is false.
        MoveProcess();
        turnProcess();

        // Below a y of 141 the vehicle counts as underwater, and the shark animates.
        if (Movable.transform.position.y < 141)
        {
            underWater = true;
            _sharkAnim.enabled = true;
        }
        else
        { 
            underWater = false;
            _sharkAnim.enabled = false;
        }
	
	}

    public void MoveProcess()
    {
        if (up)
        {
            // Rising stops at a y of 167, and holding up there shows the robot button. While below
            // that height, the rocket is moved to _rocketTransform's position and rotation on
            // every rising step.
            if (Movable.transform.position.y < 167)
            {
                Movable.transform.Translate(Vector3.up * UpSpeed * Time.fixedDeltaTime);
                _GamePlayManager.robotButton.SetActive(false);
                _rocket.transform.position = _rocketTransform.position;
                _rocket.transform.rotation = _rocketTransform.rotation;
            }
            else
            {
                _GamePlayManager.robotButton.SetActive(true);
            }
        }
        if (down)
        {
            Movable.transform.Translate(Vector3.down * DownSpeed * Time.fixedDeltaTime);
            // Sinking has no lower limit here and hides the robot button again.
            _GamePlayManager.robotButton.SetActive(false);
        }
        
        // A boost moves the vehicle forward with no input, but still only underwater.
        if (forward || isBoost == true)
        {
            if (underWater)
            {
                Movable.transform.Translate(Vector3.forward * ForwardSpeed * Time.fixedDeltaTime);
            }
        }
        if (back)
        {
            if (underWater)
            {
                Movable.transform.Translate(Vector3.back * BackWardSpeed * Time.fixedDeltaTime);
            }
        }
    }
    public void turnProcess()
    {
        if (left)
        {
            if (underWater)
            {
                // Turns about the vertical axis by turnSpeed degrees per second.
                Movable.transform.Rotate(new Vector3(0, -(turnSpeed * Time.fixedDeltaTime), 0));
            }
        }

        if (right)
        {
            if (underWater)
            {
                Movable.transform.Rotate(new Vector3(0, turnSpeed * Time.fixedDeltaTime, 0));
            }
        }
    }

    public void OnTriggerStay(Collider colinfo)
    {
        if(colinfo.CompareTag("InRange"))
        {
            isInRange = true;
        }
    }

    public void OnTriggerExit(Collider colinfo)
    {
        if (colinfo.CompareTag("InRange"))
        {
            isInRange = false;
            if (_rocketButton)
            {
                _rocketButton.GetComponent<Animator>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Boosting sets forward speed to 280; turning it off restores the speed saved in Start.
    /// </summary>
    public void Boost(bool status)
    {
        isBoost = status;
        if (status)
        {
            ForwardSpeed = 280;
        }
        else
        {
            ForwardSpeed = defaultSpeed;
        }
    }

    /// <summary>
    /// Does nothing once the level has failed or completed. Health floors at 0. For example, with a
    /// total of 200, 150 left and 60 damage, 90 remains and 0.45 is reported.
    /// </summary>
    public void ApplyDamage(float damage)
    {
        if (!GameConstants.levelFailed && !GameConstants.levelComplete)
        {


            healthLeft -= damage;
            if (healthLeft < 0)
            {
                healthLeft = 0;
            }
            GamePlayManager.instance.ConsumeSubmarineHealth(normalizeHealth());
        }
    }
    /// <summary>
    /// Health as a fraction of this level's total from totalHealth.
    /// </summary>
    public float normalizeHealth()
    {
        return (healthLeft / totalHealth[crntLvl]);
    }
}
