using UnityEngine;

/// <summary>
/// Drives the bike body from the HUD buttons that GamePlayDesign sets, or from the device's tilt
/// while MainMenu.isAcceleormeter is set. After a crash the bike stops and takes no input.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour
{
    public Rigidbody body;
    public float acceleration = 20;
    public float brakePower = 3;
    public float leanPower = 5;
    public float jumpSpeed = 8;
    public float nosSpeed = 15;

    [HideInInspector]
    public bool isAccBtn, isBrakeBtn, isLeftBtn, isRightBtn, isJump, isNos;
    // Follows the accelerate button each physics step; Wheels reads it inside a fan.
    [HideInInspector]
    public bool accelerate;

    public static bool crash;

    void Start()
    {
        crash = false;
    }

    void FixedUpdate()
    {
        if (crash)
        {
            accelerate = false;
            body.velocity = new Vector3(0, 0, 0);
            return;
        }
        accelerate = isAccBtn;
        float lean = MainMenu.isAcceleormeter ? Input.acceleration.x : (isRightBtn ? 1 : 0) - (isLeftBtn ? 1 : 0);
        float push = (accelerate ? acceleration : 0) + lean * leanPower;
        if (isBrakeBtn)
        {
            push -= body.velocity.x * brakePower;
        }
        body.AddForce(new Vector3(push, 0, 0), ForceMode.Acceleration);

        // A jump or nitro press gives one push and is cleared.
        if (isJump)
        {
            body.AddForce(new Vector3(0, jumpSpeed, 0), ForceMode.VelocityChange);
            isJump = false;
        }
        if (isNos)
        {
            body.AddForce(new Vector3(nosSpeed, 0, 0), ForceMode.VelocityChange);
            isNos = false;
        }
    }
}
