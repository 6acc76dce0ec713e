/*
 * Spins a star pickup and bobs it between its start height and a quarter unit above. The first
 * time the Boll object touches it, the star hides its mesh, plays its child particle effect, and
 * adds one star to the GameState on the main camera.
 */
using UnityEngine;

public class Star : MonoBehaviour {

    private float MaxY;
    private float MinY;
    /// <summary>
    /// Bob direction; it flips once the target height passes MaxY or MinY.
    /// </summary>
    private bool MovingUp;

    private bool AlreadyPicked;

	// Use this for initialization
	void Start () {
        MaxY = transform.position.y + .25f;
        MinY = transform.position.y;
        MovingUp = true;
	}
	
	// Update is called once per frame
	void Update () {

        Vector3 Orientation = new Vector3(0, 0, 1);

        transform.Rotate(Orientation);

        Vector3 CurrentPosition = transform.position;
        // The target is one 0.1 step beyond the current height, so the star can pass MaxY by up to
        // 0.1 before turning back.
        if(CurrentPosition.y <= MaxY && MovingUp)
        {
            CurrentPosition.y += .1f;
        }
        else
        {
            MovingUp = false;
        }

        if(CurrentPosition.y >= MinY && !MovingUp)
        {
            CurrentPosition.y -= .1f;
        }
        else
        {
            MovingUp = true;
        }

        // Lerp by Time.deltaTime covers only part of the step each frame, which eases the motion.
        transform.position = Vector3.Lerp(transform.position, CurrentPosition, Time.deltaTime);
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.name == "Boll" && !AlreadyPicked)
        {
            // Set first so any later trigger entry awards nothing.
            AlreadyPicked = true;
            GetComponent<MeshRenderer>().enabled = false;
            transform.GetChild(0).GetComponent<ParticleSystem>().Play();
            Camera.main.GetComponent<GameState>().AddStar();
        }
    }
}
