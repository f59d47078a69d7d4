/*
 * Moves a Rigidbody-driven body across the world X/Z plane with W, A, S and D, and gives its
 * material a random opaque colour when R is pressed. Update polls both inputs every frame.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Player : MonoBehaviour {
    public float speed = 10f;

    void Awake(){
    }

    private void Update() {
        InputMovement();
        InputColorChange();
    }

    private void InputMovement() {
        Vector3 move = Vector3.zero;
        if (Input.GetKey(KeyCode.W))
        {
            // Directions are world axes, not the body's facing. At speed 10 and a 0.02 s frame,
            // each held key adds 0.2 units to one move, so opposite keys cancel out.
            move += Vector3.forward * speed * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.S))
        {
            move -= Vector3.forward * speed * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.D))
        {
            move += Vector3.right * speed * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.A))
        {
            move -= Vector3.right * speed * Time.deltaTime;
        }
        if (move != Vector3.zero)
            GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + move);
    }

	private void InputColorChange() {
		if (Input.GetKeyDown(KeyCode.R))
		{
			ChangeColorTo(new Vector3(Random.Range(0f,1f),Random.Range(0f,1f),Random.Range(0f,1f)));
		}
    }

    [RPC]
    void ChangeColorTo(Vector3 color)
    {
        GetComponent<Renderer>().material.color = new Color(color.x, color.y, color.z, 1.0f);
    }
}
