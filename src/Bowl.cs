/*
 * Drives a physics ball from keyboard axes or on-screen arrow buttons each physics step, and
 * passes braking and platform events on to every object tagged "HaterBoll". The mobile button
 * handlers set MobileVerticalAxis and MobileHorizontalAxis and fade their arrow images.
 * FixedUpdate reads those values, and they replace the keyboard axes when either is nonzero. When
 * GameState reports mobile, ChildControls moves along one axis at a time; otherwise forces are
 * applied on both axes. Collision callbacks maintain IsGrounded, which Brake requires; the
 * "Gutter" trigger sets the Lost state and the Won flag sets the Won state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bowl : MonoBehaviour{
	public float Speed;
	public float ChildSpeed;
	public bool Won;
	public bool MobileBrake;
	GameState GS;

	public float VerticalAxis;
	public float HorizontalAxis;
	public float MobileVerticalAxis;
	public float MobileHorizontalAxis;
	Rigidbody RB;
	public Vector3 ChildMove;

	Quaternion InitRot;
	string LastAxis;
	bool IsGrounded = false;

	void Start () {
		RB = GetComponent<Rigidbody>();
		Speed = 100f;
		// The first child's world rotation is saved so FixedUpdate can restore it every step while
		// not won, keeping the child from turning with the ball.
		InitRot = transform.GetChild(0).rotation;

		GS = Camera.main.GetComponent<GameState>();
	}
	
	void FixedUpdate () {
		VerticalAxis = Input.GetAxis("Vertical");
		HorizontalAxis = Input.GetAxis("Horizontal");

		// Keyboard input stays in use only while both mobile values are zero; for example keyboard
		// 0.5 with mobile 0 and 0 gives a vertical axis of 0.5.
		if(MobileVerticalAxis != 0 || MobileHorizontalAxis != 0)
		{
			VerticalAxis = MobileVerticalAxis;
			HorizontalAxis = MobileHorizontalAxis;
		}

		// Example: Speed 100 and a vertical axis of 1 give a force of (0, 0, 100) on every physics
		// step.
		Vector3 VMove = Vector3.forward * VerticalAxis * Speed;
		Vector3 HMove = Vector3.right * HorizontalAxis * Speed;

		if(GS.IsMobile())
		{
			ChildControls();
		}
		else
		{
			RB.AddForce(VMove);
			RB.AddForce(HMove);
		}

		if(Input.GetKey("space") || MobileBrake)
		{
			Brake();
		}

		// When both axes are nonzero, vertical is recorded.
		if(VerticalAxis != 0)
		{
			LastAxis = "Vertical";
		}
		else if(HorizontalAxis != 0)
		{
			LastAxis = "Horizontal";
		}


		// While Won stays true, SetState("Won") is called again on every physics step.
		if(!Won) transform.GetChild(0).rotation = InitRot;
		else
		{
			GS.SetState("Won");
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.name == "AllAxisPlatform")
		{
			GameObject[] Haters = GameObject.FindGameObjectsWithTag("HaterBoll");
			foreach(GameObject H in Haters)
			{
				H.GetComponent<Hater>().TriggerAllAxis();
			}
		}
	}
	/// <summary>
	/// Brake acts only while this is true; any collider exiting clears it, even if another contact
	/// remains.
	/// </summary>
	void OnCollisionStay (Collision collisionInfo)
	{
		IsGrounded = true;
	}

	/// <summary>
	/// Leaving the platform brakes first, then resets each Hater's axis.
	/// </summary>
	void OnCollisionExit(Collision collision)
	{
		if(collision.collider.name == "AllAxisPlatform")
		{
			Brake();
			GameObject[] Haters = GameObject.FindGameObjectsWithTag("HaterBoll");
			foreach(GameObject H in Haters)
			{
				H.GetComponent<Hater>().ResetAxis();
			}
		}

		IsGrounded = false;
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.name == "Gutter") GS.SetState("Lost");
	}

	void OnTriggerExit(Collider col){
		
	}

	public void Brake()
	{
		if(IsGrounded)
		{
			// Inside FixedUpdate, deltaTime is the fixed step, so at a 0.02 s step t is 0.1 and
			// each call removes a tenth of the velocity.
			RB.velocity = Vector3.Lerp(RB.velocity, Vector3.zero, Time.deltaTime * 5f);
			GameObject[] Haters = GameObject.FindGameObjectsWithTag("HaterBoll");
			foreach(GameObject H in Haters)
			{
				H.GetComponent<Hater>().Brake();
			}
		}
	}

	/// <summary>
	/// Each press handler makes its arrow image fully opaque and sets its axis to ±1; the matching
	/// Lifted handler sets alpha back to 0.25 and the axis to 0. The images are found by name on
	/// every call.
	/// </summary>
	public void MobileAxisUp()
	{
		Color TempColor = GameObject.Find("Top").GetComponent<Image>().color;
		TempColor.a = 1f;
		GameObject.Find("Top").GetComponent<Image>().color = TempColor;
		MobileVerticalAxis = 1f;
	}

	public void MobileAxisDown()
	{
		Color TempColor = GameObject.Find("Bottom").GetComponent<Image>().color;
		TempColor.a = 1f;
		GameObject.Find("Bottom").GetComponent<Image>().color = TempColor;
		MobileVerticalAxis = -1f;
	}

	public void MobileAxisRight()
	{
		Color TempColor = GameObject.Find("Right").GetComponent<Image>().color;
		TempColor.a = 1f;
		GameObject.Find("Right").GetComponent<Image>().color = TempColor;
		MobileHorizontalAxis = 1f;
	}

	public void MobileAxisLeft()
	{
		Color TempColor = GameObject.Find("Left").GetComponent<Image>().color;
		TempColor.a = 1f;
		GameObject.Find("Left").GetComponent<Image>().color = TempColor;
		MobileHorizontalAxis = -1f;
	}

	public void MobileAxisUpLifted()
	{
		Color TempColor = GameObject.Find("Top").GetComponent<Image>().color;
		TempColor.a = 0.25f;
		GameObject.Find("Top").GetComponent<Image>().color = TempColor;
		MobileVerticalAxis = 0f;
	}

	public void MobileAxisDownLifted()
	{
		Color TempColor = GameObject.Find("Bottom").GetComponent<Image>().color;
		TempColor.a = 0.25f;
		GameObject.Find("Bottom").GetComponent<Image>().color = TempColor;
		MobileVerticalAxis = 0f;
	}

	public void MobileAxisRightLifted()
	{
		Color TempColor = GameObject.Find("Right").GetComponent<Image>().color;
		TempColor.a = 0.25f;
		GameObject.Find("Right").GetComponent<Image>().color = TempColor;
		MobileHorizontalAxis = 0f;
	}

	public void MobileAxisLeftLifted()
	{
		Color TempColor = GameObject.Find("Left").GetComponent<Image>().color;
		TempColor.a = 0.25f;
		GameObject.Find("Left").GetComponent<Image>().color = TempColor;
		MobileHorizontalAxis = 0f;
	}

	/// <summary>
	/// Vertical input takes priority over horizontal. If the ball is moving in the positive
	/// direction of the other axis, it brakes before the force is added, and that axis's position
	/// is then frozen. With no input it brakes and releases all constraints. Each assignment
	/// replaces the whole constraint set.
	/// </summary>
	void ChildControls()
	{
		Vector3 VMove = Vector3.forward * VerticalAxis * Speed;
		Vector3 HMove = Vector3.right * HorizontalAxis * Speed;

		if(VMove != Vector3.zero)
		{
			if(RB.velocity.x > 0f)
			{
				Brake();
			}
			RB.AddForce(VMove);
			RB.constraints = RigidbodyConstraints.FreezePositionX;
		}
		else if(HMove != Vector3.zero)
		{
			if(RB.velocity.z > 0f)
			{
				Brake();
			}
			RB.AddForce(HMove);
			RB.constraints = RigidbodyConstraints.FreezePositionZ;
		}
		else
		{
			Brake();
			RB.constraints = RigidbodyConstraints.None;
		}
	}
}
