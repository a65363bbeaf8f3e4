/*
 * Moves the object forward and turns it each frame from the arrow keys, and shows speed and rpm
 * text from the synced value carAccel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Controller : NetworkBehaviour
{
    private void Awake()
    {
        acceleration = 0.0f;
    }

    // Movement
    [Header("Movement")]
    public float moveSpeed = 10f;
    public float turnSpeed = 50f;
    public float acceleration;

    // - values -
    [SyncVar(hook = "TextSpeed")]
    float carAccel;
    float slowdown;

    // Update is called once per frame
    void Update()
    {
        // Uses last frame's clamped acceleration, so key input below shows next frame; for example
        // 10 * 0.5 gives 5 units per second.
        carAccel = (moveSpeed * acceleration);
        transform.Translate(Vector3.forward * carAccel * Time.deltaTime);

        if (Input.GetKey(KeyCode.UpArrow))
        {
            acceleration += 0.05f;
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            acceleration -= 0.05f;
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.Rotate(Vector3.up, -turnSpeed * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            transform.Rotate(Vector3.up, turnSpeed * Time.deltaTime);
        }

        // Clamps acceleration to [-1, 1] after the 0.05-per-frame steps, so speed stays within
        // moveSpeed.
        if (acceleration >= 1.0f)
        {
            acceleration = 1.0f;
        }

        if (acceleration <= -1.0f)
        {
            acceleration = -1.0f;
        }
    }

    // Texts
    [Header ("Texts")]
    [SpaceAttribute]
    public Text speedInfo;
    public Text rpmInfo;

    /// <summary>
    /// Abs shows reverse as positive; carAccel -5 gives speed 25 and rpm 1100.
    /// </summary>
    void TextSpeed (float carAccel)
    {
        speedInfo.text = (Mathf.Abs(carAccel * 5.0f)).ToString("0");
        Debug.Log(speedInfo.text);
        rpmInfo.text = (Mathf.Abs(carAccel * 220.0f)).ToString("0");
    }

}
