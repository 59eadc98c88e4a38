/*
 * Drives a CharacterController from input each frame: planar movement whose speed eases toward a
 * walk or run speed, a downward push on slopes, jumps shaped by a curve in a coroutine, and
 * randomized footstep sounds spaced out by another coroutine. Update calls PlayerMovement, which
 * moves, then updates speed, then checks for a jump. The isJumping flag links JumpInput, JumpEvent
 * and OnSlope, so slope pushing is off during a jump. OnHit starts a death sequence that slows
 * time and loads the Intro scene after a real-time wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;


public class PlayerMove : MonoBehaviour
{
	[HideInInspector] [SerializeField] private string horizontalInputName;
	[HideInInspector] [SerializeField] private string verticalInputName;
	[SerializeField] private float walkSpeed;
	[SerializeField] private float runSpeed;
	[SerializeField] private float runBuildUpSpeed;
	[HideInInspector] [SerializeField] private KeyCode runKey;

	private float movementSpeed;
	[HideInInspector] [SerializeField] private float slopeForce;
	[HideInInspector] [SerializeField] private float slopeForceRayLength;
	private CharacterController charController;
	
	[HideInInspector] [SerializeField] private AnimationCurve jumpFallOff;
	[SerializeField] private float jumpMultiplier;
	[HideInInspector] [SerializeField] private KeyCode jumpKey;
	
	bool isJumping;
	Vector3 startPosition;
	
	public float deathWaitTime;
	
	public AudioSource jumpSource;
    public AudioSource landSource;
    public AudioSource footstepSource;
    
	[Range(0.1f, 3.0f)]
    public float footstepMinPitch;
    [Range(0.1f, 3.0f)]
    public float footstepMaxPitch;
    [Range(0.1f, 1.0f)]
    public float footstepMinVolume;
    [Range(0.1f, 1.0f)]
    public float footstepMaxVolume;
    public float footstepWalkDelay;
    public float footstepRunDelay;
    bool playingFootstep;
    
    public AudioMixerSnapshot startSnapshot;
    public AudioMixerSnapshot deathSnapshot;
    public AudioMixer audioMixer;
	 
     void Awake()
	{
		// Time scale carries over between scene loads, so this undoes the 0.1 that DeathEvent sets
		// before the reload.
		Time.timeScale = 1;
		charController = GetComponent<CharacterController>();
		startPosition = transform.position;
	}
	
	void Start()
	{
		if (audioMixer != null)
		{
			//Set the Audio Mixer to update in unscaled time.
			audioMixer.updateMode = AudioMixerUpdateMode.UnscaledTime;
		}
		
		if (startSnapshot != null)
			//Transition to Start Snapshot.
			startSnapshot.TransitionTo(1.0f);
	}
	
	void Update()
	{
		PlayerMovement();

		if (!playingFootstep)
        {
            StartCoroutine(Footsteps());
        }
	
	}
	
	void PlayerMovement()
	{
		float vertInput = Input.GetAxis(verticalInputName);
		float hortInput = Input.GetAxis(horizontalInputName);
		
		Vector3 forwardMovement = transform.forward * vertInput;
		Vector3 rightMovement = transform.right * hortInput;
		
		// Clamping stops diagonal input from moving faster; for example, input (1,1) has magnitude
		// 1.41 but is cut to 1. SimpleMove also adds gravity, which pulls the player down while
		// JumpEvent lifts them.
		charController.SimpleMove(Vector3.ClampMagnitude(forwardMovement + rightMovement, 1.0f) * movementSpeed);
		
		if ((vertInput != 0 || hortInput != 0) && OnSlope())
			charController.Move(Vector3.down * charController.height / 2 * slopeForce * Time.deltaTime);
		
		// Speed is updated after the move, so the new value takes effect next frame.
		SetMovementSpeed();
		
		JumpInput();
		
	}

	IEnumerator Footsteps()
	{
		playingFootstep = true;

		// Footsteps check the fixed W, A, S and D keys, not the configured input axes.
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
		{
			if (charController.isGrounded)
			{
				// With no footstepSource the coroutine ends in the same frame, and Update starts a
				// new one on the next frame.
				if(footstepSource != null)
				{
					footstepSource.volume = Random.Range(footstepMinVolume, footstepMaxVolume);
					footstepSource.pitch = Random.Range(footstepMinPitch, footstepMaxPitch);
					footstepSource.Play();

					if (Input.GetKey(runKey))
					{
						yield return new WaitForSeconds(footstepRunDelay);
					}
					else
					{
						yield return new WaitForSeconds(footstepWalkDelay);
					}
				}
			}
			else
			{
				yield return null;
			}
		}
		else
		{
			yield return null;
		}

		playingFootstep = false;
	}

	void SetMovementSpeed()
	{
		if (Input.GetKey(runKey))
		{
			// This eases toward the target speed. For example, at speed 2, a run speed of 6 and a
			// factor of 0.1, the result is 2.4. movementSpeed starts at 0, so the first frames
			// also ease up to walkSpeed.
			movementSpeed = Mathf.Lerp(movementSpeed, runSpeed, Time.deltaTime * runBuildUpSpeed);
		}
		else
		{
			movementSpeed = Mathf.Lerp(movementSpeed, walkSpeed, Time.deltaTime * runBuildUpSpeed);
		}
	}
	
	bool OnSlope()
	{
		if (isJumping)
			return false;
		
		RaycastHit hit;
		
		// The ray starts at the transform position and is half the height times
		// slopeForceRayLength long. Any hit normal that is not exactly up counts as a slope.
		if(Physics.Raycast(transform.position, Vector3.down, out hit, charController.height / 2 * slopeForceRayLength))
			if (hit.normal != Vector3.up)
				return true;
			
		return false;
	}
	
	void JumpInput()
	{
		// isJumping blocks a second jump until JumpEvent clears the flag on landing.
		if (Input.GetKeyDown(jumpKey) && !isJumping)
		{
			isJumping = true;
			StartCoroutine(JumpEvent());
			if (jumpSource != null)
			{
                if (!jumpSource.isPlaying)
                {
                    jumpSource.Play();
                }
            }
		}
	}

	// Make Player Die when hit
	public void OnHit()
    {
        Debug.Log("You died");
        StartCoroutine(DeathEvent());
    }

	// Time slows, fog appears, System waits for deathWaitTime, then it loads Intro scene
    IEnumerator DeathEvent()
    {
    	if (deathSnapshot != null)
			deathSnapshot.TransitionTo(1.0f);
        Time.timeScale = 0.1f;
        RenderSettings.fog = true;

        // A real-time wait is needed because timeScale is 0.1, and a scaled wait would take ten
        // times as long.
        yield return new WaitForSecondsRealtime(deathWaitTime);
        SceneManager.LoadScene("Intro");
        
	}
	
	IEnumerator JumpEvent()
	{
		// slopeLimit stays at 90 during the jump, and afterwards it is set to a fixed 45, not to
		// its earlier value.
		charController.slopeLimit = 90.0f;
		float timeInAir = 0.0f;
		// The do-while runs at least one frame before checking isGrounded, so the grounded state
		// at takeoff does not end the jump. The loop stops on landing or on hitting something
		// above.
		do
		{
			float jumpForce = jumpFallOff.Evaluate(timeInAir);
			charController.Move(Vector3.up * jumpForce * jumpMultiplier * Time.deltaTime);
			timeInAir += Time.deltaTime;
			yield return null;
		}while(!charController.isGrounded && (charController.collisionFlags & CollisionFlags.Above) == 0);
		
		charController.slopeLimit = 45.0f;
		
		if (landSource != null)
		{
            if (!landSource.isPlaying)
            {
                landSource.Play();
            }
        }
		
		isJumping = false;
	}
}
