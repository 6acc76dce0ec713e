/*
 * When the Boll enters its trigger, marks the Bowl as won. From then on, each physics step raises
 * the platform and carries the Boll along with it.
 */
using UnityEngine;

public class WinPlatform : MonoBehaviour {

    bool MovingUp;
    /// <summary>
    /// Found by name in Start and used by both FixedUpdate and OnTriggerEnter.
    /// </summary>
    GameObject Boll;

	// Use this for initialization
	void Start () {
        Boll = GameObject.Find("Boll");
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if(MovingUp)
        {
            Vector3 CurrentPosition = transform.position;
            CurrentPosition.y += .1f;
            transform.position = CurrentPosition;

            // Only x and z are copied, so the Boll stays centred on the platform while its height
            // is left to physics.
            Vector3 BollPosition = Boll.transform.position;
            BollPosition.x = transform.position.x;
            BollPosition.z = transform.position.z;
            Boll.transform.position = BollPosition;

            // Freezing rotation and setting a fixed orientation every step keep the Boll from
            // turning while it rides up.
            Boll.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;

            Quaternion rot = Boll.transform.rotation;
            Vector3 euler = new Vector3(-89.98f, 222, 0);
            rot.eulerAngles = euler;
            Boll.transform.rotation = rot;
        }
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.name == "Boll" && !MovingUp)
        {
            // Never reset, so the platform keeps rising from here on.
            MovingUp = true;
            Boll.GetComponent<Bowl>().Won = true;
        }
    }
}
