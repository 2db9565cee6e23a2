using UnityEngine;

/// <summary>
/// Unity adds a Rigidbody when this is attached, though the code reads Rigidbodies on CarBody and
/// the wheels.
/// </summary>
[RequireComponent (typeof(Rigidbody))]

public class Move : MonoBehaviour {
    public GameObject Car;
    public GameObject CarBody;
    public GameObject CenterOfMass;
    public GameObject Smoke;
    public GameObject Ensemble;
	
	public bool UserControlled = true;      //Selection between player-controlled and standard physics behaviour
    public int MaxSpeed = 130;             //Max allowed velocity
    public static int CurrentSpeed = 0;    //Current velocity output
	public int CurrentSpeedInKmph = 0;
	public float Acceleration = 15.0f;		//Acceleration footprint

	private float Velocity = 0.0f;			//Cache for speed readings
	private ParticleAnimator SmokeEmmiter;
	private float CurrentVelocity = 0.0f;

	//Control flags
	public static bool CarMoveLeft = false;
    public static bool CarMoveRight = false;
    public static bool CarHandbrake = false;
    public static bool CarFlip = false;
    public static bool Reset = false;
	
	public  GameObject[] Wheels; // Collection of wheel TransForms
	public  float[] WheelRadius; // Cache for wheel radius
	public  float[] WheelTorqueAmount; // Multiplier for torque force
	public static float axisH;  //horizontal axis for controling with buttons
    public static float axisV; //vertical axis for controling with buttons

	/// <summary>
	/// Main is not a Unity message, so these lookups do not run by themselves; the fields must be
	/// set in the inspector.
	/// </summary>
	void  Main (){
		CarBody = GameObject.Find("Body");
		CenterOfMass = GameObject.Find("CoM");
		Smoke = GameObject.Find("Smoke");
		Ensemble = GameObject.Find("Ensemble");
	}

	//Cache the radiuses of wheels and create our float[] to correspond with Wheels[]
	void  Awake (){
	    // Awake runs before Start, so Smoke must already be assigned here or this throws.
	    SmokeEmmiter = Smoke.GetComponent<ParticleAnimator>();
	
		// Overwrites any inspector values; radii are filled in Start.
		WheelRadius = new float[Wheels.Length];
	}
	
	void  Start (){
		
		//Initial flags values
		CarMoveLeft = false;
		CarMoveRight = false;
		CarHandbrake = false;
		CarFlip = false;
		Reset = false;
		
		//Initial values for control pad
		axisH = 0;

		// The CoM object's local position is the body's centre of mass, so it must be a child
		// placed in the body's space.
		CarBody.GetComponent<Rigidbody>().centerOfMass = CenterOfMass.transform.localPosition;
		
		//set radiuses
		for(var i = 0; i <= Wheels.Length - 1; i++)
            WheelRadius[i] = Wheels[i].GetComponent<SphereCollider>().radius;

		//Initial call
		CalculateVelocity();
	}
	
	void  FixedUpdate (){
		// Order matters: velocity is computed before input so handbrake freezing and flip act on
		// the same step's state.
		CalculateVelocity();
		GetUserInput();
		GetCurrentspeed();
		
		//Calculate velocity and apply physics on wheels
		if (UserControlled) {
            for (var i = 0; i <= Wheels.Length - 1; i++)
                Wheels[i].GetComponent<Rigidbody>().AddTorque(Vector3.back * (Velocity / WheelRadius[i]) * 10);
        }
    }
	
	void  Update (){
		//Smoke force based on wheel velocity
		Vector3 _Force = SmokeEmmiter.force;
		_Force.y = Velocity * 20;
		SmokeEmmiter.force = _Force;
	}
	
	//****************************Custom funcs**************************
	public float InputGetAxis ( string axis  ){
        //Get horizontal driving, vertical driving is included but not used for the example scene
        float raw_axis = Input.GetAxis(axis);
        // Keyboard wins above the 0.005 dead zone; otherwise the on-screen pad value is used.
        if (Mathf.Abs(raw_axis) <= 0.005f) {
            if (axis == "Horizontal")
                return axisH;
            else if (axis == "Vertical")
                return axisV;
            else
                return 0;
        } else {
            return raw_axis;
        }
    }
	
	public void  CalculateVelocity (){
		// The flag is mirrored from Gui each frame, so this branch follows the touch toggle.
		if (Gui.TouchButtonsEnabledGlobal) {
			//This is where we calculate velocity speed based on acceleration and additionally multiply by 10
			//due to the Rigidbody.AddTorque needing more than 1 to work correctly in some situations.
			CurrentVelocity = Acceleration * InputGetAxis("Horizontal") * Time.deltaTime * 10;
			
			//we do not want to set infinite values, so we clamp the value
			Velocity = Mathf.Clamp(CurrentVelocity, -MaxSpeed, MaxSpeed);
		}
		
		// Keyboard-only path; also sets the move flags that the engine sound reads.
		if (!Gui.TouchButtonsEnabledGlobal) {
            CurrentVelocity = Acceleration * Input.GetAxis("Horizontal") * Time.deltaTime * 10;

            Velocity = Mathf.Clamp(CurrentVelocity, -MaxSpeed, MaxSpeed);

            if (Input.GetAxis("Horizontal") < 0) {
                CarMoveLeft = true;
                CarMoveRight = false;
            } else if (Input.GetAxis("Horizontal") > 0) {
                CarMoveLeft = false;
                CarMoveRight = true;
            } else {
                CarMoveLeft = false;
                CarMoveRight = false;
            }
        }
	}
	
	public void  GetUserInput (){
		// Holding Space or the touch handbrake freezes wheel rotation, which locks the wheels.
		if (Input.GetKey(KeyCode.Space) || CarHandbrake) {
            for (var i = 0; i <= Wheels.Length - 1; i++)
                Wheels[i].GetComponent<Rigidbody>().freezeRotation = true;
        } else {
            // Clears the flag so a held touch button must set it again each frame.
            CarHandbrake = false;
			
            for (var i = 0; i <= Wheels.Length - 1; i++)
                Wheels[i].GetComponent<Rigidbody>().freezeRotation = false;
        }
		
		//We add more default behaviour to this script by the inputs of pressing R and Z buttons. R button reloads the level (useful for reseting the runaway car), while Z buttons is simple flip car over our car falls upside down to 0,2 units above the floor where it was.
		
		if (Input.GetKey(KeyCode.R))
            Application.LoadLevel(Application.loadedLevel);
			
		// Runs every physics step while held, so the car rises 0.2 units per step.
		if (Input.GetKey(KeyCode.Z) || CarFlip)
            FlipCar();
	}
	
	public void  FlipCar (){
		//Flipping mechanizm that works like this: Plane that cars body is placed on is orietned so its up vector is equal to world up vector Quaternion.LookRotation(Ensemble.transform.forward) and the car's body a little bit above the floor plane. This way the car will always fall right side up.
		
		Ensemble.transform.rotation = Quaternion.LookRotation(Ensemble.transform.forward);
		Vector3 pos = Car.transform.position;
		pos.y = Car.transform.position.y + 0.2f;
		Car.transform.position = pos;
	}
	
	public void  GetCurrentspeed (){
		//Default unsigned int representation of car speed in a scene
		CurrentSpeed = (int)(CarBody.GetComponent<Rigidbody>().velocity.magnitude * 3.6f);
		CurrentSpeedInKmph = CurrentSpeed;
	}
}
