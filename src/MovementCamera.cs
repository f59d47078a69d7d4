/*
 * Drives the object with four configurable keys, turning it at 30 degrees per second and moving it
 * 10 units per second along its own forward axis.
 */
using UnityEngine;

public class MovementCamera : MonoBehaviour 
{
    public KeyCode Left;
    public KeyCode Right;
    public KeyCode Forward;
    public KeyCode Backward;

    void Update()
    {
        if (Input.GetKey(Left))
        {
            transform.Rotate(0, -30 * Time.deltaTime, 0);
        }

        if (Input.GetKey(Right))
        {
            transform.Rotate(0, 30 * Time.deltaTime, 0);
        }

        // Holding both keys of a pair cancels out.
        if (Input.GetKey(Forward))
        {
            transform.Translate(0, 0, 10 * Time.deltaTime);
        }

        if (Input.GetKey(Backward))
        {
            transform.Translate(0, 0, -10 * Time.deltaTime);
        }
    }
}
