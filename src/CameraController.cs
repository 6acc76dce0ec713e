/*
 * Keeps the camera at a fixed offset from Player in LateUpdate, after the player has moved. On
 * left shift or on a completed swipe, it mirrors the camera's yaw around the player. DetectSwipe
 * collects the positions of moved touches; when a touch ends, it compares the first and last
 * samples against a threshold of 20% of the screen height. Every qualifying swipe direction calls
 * RRotate, which recomputes Offset so the follow keeps the new angle. DetectDrag orbits the camera
 * continuously from touch or mouse movement. ResetCamera returns the camera to its start position,
 * and OnInitital stops that from repeating. ChangingCamera suspends following.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject Player;
	private Vector3 Offset;
    private Vector3 InitialPosition;
    private Vector3 InitialRotation;

    private bool ChangingCamera = false;
    private bool OnInitital = false;

	private List<Vector3> touchPositions = new List<Vector3>();
    private Vector3 fp;
    private Vector3 lp;
    private float dragDistance;

	private GameState GS;

    void Start ()
	{
		// The follow vector is captured once here and changes afterwards only when the camera is
		// rotated.
		Offset = transform.position - Player.transform.position;
        // This is integer arithmetic: a screen 1080 pixels high gives a threshold of 216 pixels.
        dragDistance = Screen.height * 20 / 100;

		GS = GetComponent<GameState>();
        InitialPosition = transform.position;

        InitialRotation = transform.rotation.eulerAngles;
	}

    void LateUpdate ()
	{
        DetectSwipe();
        // RRotate clears ChangingCamera again, so following resumes in the same frame using the
        // rotated Offset.
        if (Input.GetKeyDown("left shift"))
        {
            ChangingCamera = true;
            RRotate();
        }
        else
        {
        }

        Vector3 PlayerPosition = Player.transform.position;

        if (!ChangingCamera)
        {
            transform.position = PlayerPosition + Offset;
        }
        else
        {
            
        }
    }

    void DetectDrag()
    {

        float Drag = 0f;
        if (GS.IsMobile() && Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Moved)
            {
                Drag = touch.deltaPosition.x / 10f; 
            }

            // While the touch or button is held, a zero drag becomes 0.001. The branch below then
            // treats holding still as dragging, which keeps ChangingCamera true while turning a
            // negligible amount.
            if (Drag == 0f) Drag = 0.001f;
        }
        else if (Input.GetMouseButton(0))
        {
            Drag = Input.GetAxis("Mouse X") * 10f;

            if (Drag == 0f) Drag = 0.001f;
        }
        else
        {
            Drag = 0f;
        }

        if (Drag > 0f || Drag < 0f)
        {
            ChangingCamera = true;
            // Example: a mouse X of 0.3 turns the camera 3 degrees around the world up axis
            // through the player, and Offset is re-derived from the new position.
            transform.RotateAround(Player.transform.position, new Vector3(0, 1f, 0f), Drag);
            Offset = transform.position - Player.transform.position;
            OnInitital = false;
        }
        else
        {
            ResetControls();
            ChangingCamera = false;
        }
    }

    void DetectSwipe()
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Moved)
            {
                touchPositions.Add(touch.position);
            }

            if (touch.phase == TouchPhase.Ended)
            {
                // A touch that ends without any moved samples, such as a tap, is ignored.
                if (touchPositions.Count == 0) continue;
                fp = touchPositions[0];
                lp = touchPositions[touchPositions.Count - 1];
                // A movement past the threshold on either axis qualifies, and the larger component
                // decides whether it counts as horizontal or vertical.
                if (Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance)
                {
                    ChangingCamera = true;
                    // If it was a horizontal drag
                    if (Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y))
                    {
                        if (lp.x > fp.x)  //If the movement was to the right)
                        {

                            Debug.Log("Right Swipe");
                            RRotate();

                        }
                        else
                        {   //Else if the movement was to the left
                            Debug.Log("Left Swipe");
                            RRotate();
                        }
                    }
                    else
                    {
                        //If the movement was up
                        if (lp.y > fp.y)
                        {
                            Debug.Log("Up Swipe = " + Mathf.Abs(fp.y - lp.y));
                            RRotate();
                        }
                        else
                        {   //Down swipe
                            Debug.Log("Down Swipe");
                            RRotate();
                        }
                    }
                }

                // Samples are cleared after every ended touch, so each swipe is measured alone.
                touchPositions.Clear();
            }
            else
            {
                // This runs for each touch in any phase other than Ended, including moved touches,
                // and it zeroes the ball's ChildMove.
                ChangingCamera = false;
                Player.GetComponent<Bowl>().ChildMove = Vector3.zero;
            }
        }
    }

    void RRotate()
    {
        ChangingCamera = false;
        // The yaw is in [0, 360), and turning by -2×yaw mirrors it across the forward axis.
        // Example: a yaw of 30 turns by -60 to 330, and a yaw of 300 turns by -600 to 60, while a
        // yaw of 0 stays unchanged.
        transform.RotateAround(Player.transform.position, new Vector3(0, 1f, 0f), -transform.rotation.eulerAngles.y * 2);
        Offset = transform.position - Player.transform.position;
    }

    void ResetControls()
    {
        float yRotation = transform.rotation.eulerAngles.y;
        Debug.Log(yRotation);

        if (yRotation > 60f && yRotation < 120f)
        {
        }
    }

    IEnumerator ResetCamera()
    {
        // DetectDrag clears OnInitital, so a reset can run again after the next drag.
        if (OnInitital)
        {
            ChangingCamera = false;
            yield break;
        }

        // This is an exact vector comparison, so any small difference from the start angles counts
        // as changed.
        if (transform.rotation.eulerAngles != InitialRotation)
        {

            OnInitital = true;
            Debug.Log("Pass");
            Quaternion TempRotation = transform.rotation;
            TempRotation.eulerAngles = InitialRotation;
            transform.position  = InitialPosition;
            ChangingCamera = false;
        }
    }
}
