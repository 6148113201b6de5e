/*
 * Drives the player's glider with physics. Update turns touch or button input into turnLeft and
 * turnRight. FixedUpdate turns the glider with torque when one side is held and raises a rotation
 * boost while turning. Holding both sides builds a forward boost instead. Forward speed is then
 * pushed on as a velocity change, with local forward velocity capped at 35. Base speed comes from
 * the glider manager's SpeedBoost, both at Start and through SpeedChanged. Hitting layer 10 while
 * landing, or any HarvesterCollider, causes a crash.
 */
using System;
using UnityEngine;

public class PlayerMovementPhysBoosts : PlayerMovement
{

    // Class which handles player movement at glider minigame
    // Multiple speeds and such

    public float forwardSpeed;
    public float rotationSpeed;
    public float tiltSpeed;
    /// <summary>
    /// Starts at 1, grows toward maxBoost while both sides are held, and decays at 75% of that rate
    /// after release.
    /// </summary>
    private float boostMultiplier;
    private float baseBoost = 1.0f;
    public float maxBoost;
    public float boostAcceleration;
    private float baseRotationBoost = 1.0f;
    /// <summary>
    /// Multiplies turn torque and forward force, and also sets the wind audio pitch.
    /// </summary>
    private float rotationBoost;
    public float maxRotationBoost;
    /// <summary>
    /// Starts at 0 and grows while turning, so rotationBoost speeds up faster the longer a turn
    /// lasts. It is set to exponentialRotationBase only while rotationBoost decays.
    /// </summary>
    private float rotationBoostMultiplier;
    public float exponentialRotationBase;
    public float exponentialRotationMultiplier;
    public float maxExponentialMultiplier;

    public Transform myMesh;
    public float tiltammount=25.0f;

    private bool isRotating;
    private bool useBoost;

    public Vector3 storedVelocity;

    public GameObject engineExhaust;
    public GameObject engineExhaust2;
    private ParticleSystem exhaustEffect;
    private ParticleSystem exhaustEffect2;
    private bool boostOn;

    //Multi platform support values
    private bool isPc = true;

    // Sound
    public AudioClip windPitch;
    private AudioSource myAudio;

    // Item Effect
    private float itemBoost;

    private void Start()
    {


        // Because isPc is cleared here, Update reads touches rather than the Left and Right
        // buttons.
        isPc = false;

        

        // The speed is 50 plus half the item SpeedBoost; a SpeedBoost of 10 gives 55.
        forwardSpeed = 50f;

        if (gameMasterModel.StatsManager.GliderManager.SpeedBoost != 0f)
        {
            itemBoost = 0.5f * gameMasterModel.StatsManager.GliderManager.SpeedBoost;
            forwardSpeed = 50f + itemBoost;
        }

        boostMultiplier = baseBoost;
        rotationBoost = baseRotationBoost;

        // A looped 2D wind sound whose pitch follows rotationBoost in FixedUpdate.
        myAudio = AudioManagerModel.Current.Play(windPitch, transform, AudioManagerModel.AudioType.SFX2D, true);
        exhaustEffect = engineExhaust.GetComponent<ParticleSystem>();
        exhaustEffect2 = engineExhaust2.GetComponent<ParticleSystem>();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // The subscription is removed in OnDisable before base.OnDisable runs, mirroring this
        // order.
        gameMasterModel.StatsManager.GliderManager.SpeedChanged += OnSpeedChanged;
    }

    public override void OnDisable()
    {
        gameMasterModel.StatsManager.GliderManager.SpeedChanged -= OnSpeedChanged;
        base.OnDisable();
    }

    public void OnSpeedChanged(object sender, FloatEventArgs eventArgs)
    {
        itemBoost = 0.5f * eventArgs.MyFloat;
        forwardSpeed = 50f + itemBoost;
    }

	public void TorqueTurn(float inputTorque)
    {
        // The item term is not scaled by the timestep. With rotationSpeed 100, rotationBoost 1, a
        // step of 0.02, itemBoost 5 and input 1, the torque is 2 + 2.5 = 4.5. The sign is flipped,
        // so input 1 turns left.
        float turnTorque = (inputTorque * rotationSpeed) * rotationBoost * Time.fixedDeltaTime + (itemBoost * inputTorque * 0.5f);

        GetComponent<Rigidbody>().AddRelativeTorque(0f, -turnTorque, 0f);

        // Eases the mesh roll toward tiltammount times the input, in degrees, at a rate set by
        // tiltSpeed.
        myMesh.localRotation = Quaternion.Lerp(myMesh.localRotation, Quaternion.Euler(0, 0, tiltammount * inputTorque), Time.fixedDeltaTime * tiltSpeed);


    }


	// Update is called once per frame
	void Update ()
	{

        if (canControl)
        {

            if (isPc)
            {
                if (Input.GetButton("Left"))
                {

                    turnLeft = true;
                }
                else
                {
                    turnLeft = false;
                }
                    
                if (Input.GetButton("Right"))
                {
                    
                    turnRight = true;
                }
                else
                {
                    turnRight = false;
                }
            }
            else
            {

                // FOR TOUCH SCREENS

                var touches = Input.touches;

                // Both flags are cleared every frame, so lifting a finger stops the turn; touches
                // on both sides set both flags, which means boost.
                turnLeft = false;
                turnRight = false;

                for (int i = 0; i < Input.touchCount; i++)
                {
                    // Only the outer 20% on each side counts. On a screen 1000 pixels wide, x
                    // below 200 turns left, x above 800 turns right, and the middle does nothing.
                    if (touches[i].position.x < Screen.width * 0.2f)
                    {
                        //Touching on the left side of the screen
                        turnLeft = true;
                    }
                    else if (touches[i].position.x > Screen.width * 0.8)
                    {
                        turnRight = true;
                    }
                }

            }
        
        }
	}

    private void FixedUpdate()
    {
        // if player is not in control, AI controls glider

        if (!canControl)
        {
            // Player input is discarded before CalculateAutoTurn runs.
            turnLeft = false;
            turnRight = false;

            CalculateAutoTurn();
        }

        if (canMove)
        {
            // ROTATION
            if (turnLeft && !turnRight && !isLanding)  // turning left and needs to not be landing to avoid gliding over mine
            {
                // pressing left
                TorqueTurn(1);

                // Holding both sides leaves isRotating false, so the mesh also rolls back to level
                // while boosting.
                isRotating = true;


            }
            else if (!turnLeft && turnRight && !isLanding)
            {
                // pressing right

                TorqueTurn(-1);

                isRotating = true;
            }
            else if (turnLeft && turnRight)
            {
                // pressing both left and right


                useBoost = true;

                

            }



            // tilt model back to neutral if stopped turning
            if (!isRotating)
            {
                // Compares the quaternion's z component rather than an angle; the lerp toward
                // identity levels the mesh.
                if (myMesh.localRotation.z != 0f)
                {
                    myMesh.localRotation = Quaternion.Lerp(myMesh.localRotation, Quaternion.identity, Time.fixedDeltaTime * tiltSpeed);

                }
            }


            // BOOST CONTROL
            if (useBoost)
            {
                if (boostMultiplier < maxBoost)
                {
                    // The check happens before the add, so one step can pass maxBoost slightly.
                    // The exhaust size is randomised once when a boost starts.
                    boostMultiplier += boostAcceleration * Time.fixedDeltaTime;

                    if (!boostOn)
                    {
                        exhaustEffect.startSize = UnityEngine.Random.Range(0.8f, 1.1f);
                        exhaustEffect2.startLifetime = 1;
                        boostOn = true;
                    }
                }
            }
            else
            {
                if (isRotating) // rotation boost
                {
                    if (rotationBoost < maxRotationBoost)
                    {

                        if (rotationBoostMultiplier < maxExponentialMultiplier)
                        {
                            // The growth rate itself rises, up to maxExponentialMultiplier, so
                            // rotationBoost climbs faster and faster until it reaches
                            // maxRotationBoost.
                            rotationBoostMultiplier += exponentialRotationMultiplier * Time.fixedDeltaTime;
                        }

                        rotationBoost += rotationBoostMultiplier * Time.fixedDeltaTime;

                    }
                }
                else
                {
                    if (!isRotating)
                    {
                        if (rotationBoost > baseRotationBoost)
                        {
                            rotationBoostMultiplier = exponentialRotationBase;
                            // Decays by 1 per second toward the base, and the rate reset means the
                            // next turn ramps from exponentialRotationBase. While boosting,
                            // rotationBoost neither grows nor decays.
                            rotationBoost -= 1 * Time.fixedDeltaTime;
                        }

                    }
                }
            }


            // ROLL RUSH CONTROL
            float adjLocalZ = myMesh.localEulerAngles.z;
            // localEulerAngles.z runs from 0 to 360, so values above tiltammount are read as
            // negative. With tiltammount 25, z of 340 becomes -20 and Direction -0.8, while z of
            // 20 gives 0.8.
            if (adjLocalZ > tiltammount)
            {
                adjLocalZ -= 360;
            }
            float translatedDirection = adjLocalZ / tiltammount;
            myAnimation.SetFloat("Direction", translatedDirection);

            //Reset boost multipliers and boosting camera.
            if (!useBoost && boostMultiplier > baseBoost)
            {
                // Once released, the boost falls at 0.75 times its build rate, and the exhaust
                // returns to its normal size.
                boostMultiplier -= 0.75f * boostAcceleration * Time.fixedDeltaTime;

                if (boostOn)
                {
                    exhaustEffect.startSize = 0.7f;
                    exhaustEffect2.startLifetime = 1;
                    boostOn = false;
                }

            }



            // do actual movement.
            GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * forwardSpeed * boostMultiplier * rotationBoost * Time.fixedDeltaTime, ForceMode.VelocityChange);


            // CHECK VELOCITY (FORWARD)
            Vector3 localVelVector = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
            // Only the forward component is capped at 35; sideways and vertical velocity are kept.
            if (localVelVector.z > 35)
            {
                Vector3 tempVel = new Vector3(localVelVector.x, localVelVector.y, 35);
                GetComponent<Rigidbody>().velocity = transform.TransformDirection(tempVel);
            }


            oldPosition = transform.position;
            // Flags are cleared each step, so turning and boosting must be re-triggered by input
            // on every step.
            isRotating = false;
            useBoost = false;

           
            Debug.DrawLine(transform.position, transform.position + GetComponent<Rigidbody>().velocity.normalized * 10, Color.magenta);
            myAudio.pitch = rotationBoost;

        }
    }

    public void LateUpdate()
    {
        // send velocity to be accessed from outside for physics raycast.

        storedVelocity = GetComponent<Rigidbody>().velocity;
    }

    // Ground collision resets player to before landing
    public void OnCollisionEnter(Collision collision)
    {
        // Layer 10 only counts while landing; at other times it causes no crash.
        if (collision.gameObject.layer == 10 && isLanding)
        {

            CrashOnLanding(collision);
           
            
            gameMasterModel.StatsManager.HealthAmelia.ChangeCurrentHealth(-3);
            gameMasterModel.StatsManager.HealthGlider.ChangeCurrentHealth(-7);


        }
        else if(collision.gameObject.tag == "HarvesterCollider")
        {
            CrashOnLanding(collision);
            // Touching a harvester crashes the glider and ends the game, whether or not it is
            // landing.
            gameMasterModel.StartGameOver(GameMasterModel.GameOverReason.AMELIA);
        }

    }

    private void CrashOnLanding(Collision collision)
    {
        // This halts the movement block in FixedUpdate and also blocks harvester suction.
        canMove = false;


        // The effect spawns at the first contact point, faces the mesh, and is moved to the
        // glider's parent so it no longer moves with the glider.
        GameObject ps = Instantiate(groundCrashEffect, collision.contacts[0].point, Quaternion.identity);

        ps.transform.LookAt(myMesh);
        ps.SetActive(true);
        ps.transform.SetParent(transform.parent);

        myMesh.gameObject.SetActive(false);

        AudioManagerModel.Current.Play(groundCrashAudio, collision.contacts[0].point, AudioManagerModel.AudioType.SFX3D);
    }

    public void HarvesterSucking(Vector3 suckDirection, float suckForce)
    {
        // Suction has no effect while landing or after a crash.
        if (isLanding || !canMove) { return; }
        GetComponent<Rigidbody>().AddForce(suckDirection * suckForce, ForceMode.Acceleration);
        Debug.DrawLine(transform.position, Vector3.Cross(suckDirection, Vector3.up) * suckForce, Color.magenta);
        // The cross product with up gives a sideways pull, at twice the strength, perpendicular to
        // the suction direction.
        GetComponent<Rigidbody>().AddForce(Vector3.Cross(suckDirection, Vector3.up) * suckForce * 2, ForceMode.Acceleration);
    }

}
