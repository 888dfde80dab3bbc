/*
 * Handles ladder climbing for a character with a CharacterController. Entering a trigger tagged
 * Ladder latches the player, switches off fall damage and sends OnLadder to the other components.
 * Leaving that same-named trigger, or pressing Jump, unlatches and sends OffLadder. While latched,
 * FixedUpdate moves the controller directly: vertical movement comes from the on-screen joystick's
 * y offset along the ladder's climb direction. Sideways movement comes from the joystick's x
 * offset, or from the keyboard axes inside a landing pad.
 */
using UnityEngine;
using System.Collections;
 
public class LadderPlayer : MonoBehaviour {
    private CharacterMotorCS mCharacterMotorCS;

    /// <summary>
    /// Joystick transform whose local position offset is read as climb input, y for up and down and
    /// x for sideways.
    /// </summary>
    private Transform mInput;
 
    private Ladder currentLadder;
    public bool latchedToLadder = false;
    public bool inLandingPad = false;
 
    private GameObject mainCamera;
    private CharacterController controller;

    private System.Collections.ArrayList landingPads;
 
    private bool trigger;
 
    private float climbSpeed = 0.1f;

    public float climbDownThreshold = -0.4f;

    public Vector3 climbDirection = Vector3.zero;
    private Vector3 lateralMove = Vector3.zero;
    private Vector3 forwardMove = Vector3.zero;
    private Vector3 ladderMovement = Vector3.zero;
    /// <summary>
    /// Name of the ladder trigger last entered; an exit from a differently named ladder trigger is
    /// ignored, so leaving a neighbouring ladder does not unlatch this one.
    /// </summary>
    private string ladderName = string.Empty;
 
    void Start() {
        mCharacterMotorCS = GetComponent<CharacterMotorCS>();
        controller = GetComponent<CharacterController>();

        mInput = GetComponent<MobileFPSInputController>().joystick.transform;

        landingPads = new System.Collections.ArrayList();
    }
 
    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Ladder")) {
            LatchLadder(other.gameObject, other);
            trigger = true;
            ladderName = other.gameObject.name;

            // Fall damage stays off from entering the ladder volume until leaving it, even if Jump
            // unlatches earlier.
            mCharacterMotorCS.CalFallDamage = false;
        }
    }
 
    void OnTriggerExit(Collider other) {
        if (other.CompareTag("Ladder") && ladderName == other.gameObject.name)
        {
            UnlatchLadder();
            trigger = false;

            mCharacterMotorCS.CalFallDamage = true;
            mCharacterMotorCS.lastFallTime = Time.time;
        }
    }
 
    void LatchLadder(GameObject latchedLadder, Collider collisionWaypoint) {
        currentLadder = latchedLadder.GetComponent<Ladder>();
        latchedToLadder = true;
 
        climbDirection = currentLadder.ClimbDirection();
 
        // With RequireReceiver, Unity logs an error if no component on this GameObject handles
        // OnLadder; the same holds for OffLadder below.
        base.gameObject.SendMessage("OnLadder", SendMessageOptions.RequireReceiver);
    }
 
    void UnlatchLadder() {
        latchedToLadder = false;
        currentLadder = null;
 
        base.gameObject.SendMessage("OffLadder", SendMessageOptions.RequireReceiver);
    }
 
    void FixedUpdate() {
        if (!latchedToLadder) return;
 
        // Jump detaches without moving this step; trigger and fall damage are left as they are
        // until OnTriggerExit runs.
        if (Input.GetButton("Jump")) {
            UnlatchLadder();
            return;
        }
 
        Vector3 verticalMove = climbDirection.normalized;
        // Example: a joystick y offset of 0.5 along climbDirection (0,2,0) gives verticalMove
        // (0,0.5,0); with climbSpeed 0.1 and a 0.02 s step, the player rises 0.001 units.
        verticalMove *= mInput.localPosition.y;
 
        if (inLandingPad) {
            lateralMove = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        }
        else {
            lateralMove = new Vector3(mInput.localPosition.x, 0, 0);
        }
		
        // Turns the local sideways input into world space using the player's current rotation.
        lateralMove = transform.TransformDirection(lateralMove);
        // Sideways input is damped to a tenth of the climb speed, so drift across the ladder is
        // much slower than climbing.
        ladderMovement = verticalMove * climbSpeed + (lateralMove * climbSpeed * 0.1f);
 
        controller.Move(ladderMovement * Time.deltaTime);
    }

    /// <summary>
    /// Casts the controller's capsule forward by one radius; if nothing is in front, the player is
    /// unlatched and the trigger flag cleared.
    /// </summary>
    void RaycastCheck()
    {
        RaycastHit hit;

        CharacterController c_controller = GetComponent<CharacterController>();
        // p1 sits half the controller height below its centre and p2 a full height above p1,
        // spanning the capsule from bottom to top.
        Vector3 p1 = transform.position + c_controller.center + Vector3.up * (-c_controller.height * 0.5F);
        Vector3 p2 = p1 + Vector3.up * c_controller.height;

        if (Physics.CapsuleCast(p1, p2, c_controller.radius, transform.forward, out hit, c_controller.radius))
        {
            
        }
        else
        {
            UnlatchLadder();
            trigger = false;
        }

    }
}
