using UnityEngine;

/// <summary>
/// 2D version of Move using Rigidbody2D wheels; read by Gui2D for speed and fed by its controls.
/// </summary>
public class Move2D : MonoBehaviour {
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
	/// Main is not a Unity message; these lookups only run if something calls it.
	/// </summary>
	void  Main (){
		CarBody = GameObject.Find("Body2D");
		CenterOfMass = GameObject.Find("CoM2D");
		Smoke = GameObject.Find("Smoke");
		Ensemble = GameObject.Find("Ensemble2D");
	}

	//Cache the radiuses of wheels and create our float[] to correspond with Wheels[]
	void  Awake (){
	    // Awake runs before Start, so Smoke must already be assigned here or this throws.
	    SmokeEmmiter = Smoke.GetComponent<ParticleAnimator>();
	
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

		// Vector3 is converted to Vector2 here, so the CoM object's local z is dropped.
		CarBody.GetComponent<Rigidbody2D>().centerOfMass = CenterOfMass.transform.localPosition;
		
		//set radiuses
		for(var i = 0; i <= Wheels.Length - 1; i++)
            WheelRadius[i] = Wheels[i].GetComponent<CircleCollider2D>().radius;

		//Initial call
		CalculateVelocity();
	}
	
	void  FixedUpdate (){
		CalculateVelocity();
		GetUserInput();
		GetCurrentspeed();
		
		//Calculate velocity and apply physics on wheels
		if (UserControlled) {
            for (var i = 0; i <= Wheels.Length - 1; i++)
                Wheels[i].GetComponent<Rigidbody2D>().AddTorque(-0.2f * (Velocity / WheelRadius[i]) * 10);
        }
    }
	
	void  Update (){
		//Smoke force based on wheel velocity
		Vector3 _Force = SmokeEmmiter.force;
		_Force.y = Velocity * 20;
		SmokeEmmiter.force = _Force;
	}
	
	//****************************Custom funcs**************************
	public float InputGetAxis (string axis  ){
        //Get horizontal driving, vertical driving is included but not used for the example scene
        float raw_axis = Input.GetAxis(axis);
        // Keyboard wins above the 0.005 dead zone; otherwise Gui2D's axisH is used.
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
		// Gui2D forces this flag true every frame, so this is the path normally taken.
		if (Gui2D.TouchButtonsEnabledGlobal) {
			//This is where we calculate velocity speed based on acceleration and additionally multiply by 10
			//due to the Rigidbody.AddTorque needing more than 1 to work correctly in some situations.
			CurrentVelocity = Acceleration * InputGetAxis("Horizontal") * Time.deltaTime * 10;
			
			//we do not want to set infinite values, so we clamp the value
			Velocity = Mathf.Clamp(CurrentVelocity, -MaxSpeed, MaxSpeed);
		}
		
		if (!Gui2D.TouchButtonsEnabledGlobal) {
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
		// fixedAngle stops the wheels from rotating, which acts as the handbrake.
		if (Input.GetKey(KeyCode.Space) || CarHandbrake) {
            for (var i = 0; i <= Wheels.Length - 1; i++)
                Wheels[i].GetComponent<Rigidbody2D>().fixedAngle = true;
        } else {
            // Clears the flag so Gui2D must set it again every frame it should hold.
            CarHandbrake = false;
			
            for (var i = 0; i <= Wheels.Length - 1; i++)
                Wheels[i].GetComponent<Rigidbody2D>().fixedAngle = false;
        }
		
		//We add more default behaviour to this script by the inputs of pressing R and Z buttons. R button reloads the level (useful for reseting the runaway car), while Z buttons lifts the car 0,2 units above where it was.
		
		if (Input.GetKey(KeyCode.R))
            Application.LoadLevel(Application.loadedLevel);
			
		// Repeats each physics step while held, lifting 0.2 units per step; no rotation is reset
		// in 2D.
		if (Input.GetKey(KeyCode.Z) || CarFlip)
            FlipCar();
	}
	
	public void  FlipCar (){
		Vector3 pos = Car.transform.position;
		pos.y = Car.transform.position.y + 0.2f;
		Car.transform.position = pos;
	}
	
	public void  GetCurrentspeed (){
		//Default unsigned int representation of car speed in a scene
		CurrentSpeed = (int)(CarBody.GetComponent<Rigidbody2D>().velocity.magnitude * 3.6f);
		CurrentSpeedInKmph = CurrentSpeed;
	}
}
