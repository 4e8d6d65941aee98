/*
 * Moves the player through a CharacterController each physics step. It combines input-driven
 * horizontal movement with its own vertical velocity for jumping and gravity.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    [SerializeField] private float speed = 12f;
    [SerializeField] private float jump = 3f;
    [SerializeField] private CharacterController ctrl;
    [SerializeField] private Transform groundCheck;
    [SerializeField] private float groundDistance = 0.4f;
    [SerializeField] private LayerMask groundMask;

    private Vector3 velocity;
    private bool isGrounded;
    [SerializeField] private float gravity = -9.81f;

    private void FixedUpdate()
    {
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);
            
        if (isGrounded && velocity.y < 0)
        {
            // A small downward speed, not zero, keeps the controller pressed onto the ground while
            // grounded.
            velocity.y = -2f;
        }

        float x = Input.GetAxisRaw("Horizontal");
        float z = Input.GetAxisRaw("Vertical");
        // Normalizing makes diagonal input no faster than straight input.
        Vector3 move = (x * transform.right + z * transform.forward).normalized * speed * Time.deltaTime;
        ctrl.Move(move);

        if (Input.GetButton("Jump") && isGrounded)
        {
            // Gives the takeoff speed for the jump value: jump 3 and gravity -9.81 give
            // sqrt(58.86), about 7.67.
            velocity.y = Mathf.Sqrt(jump * -2f * gravity);
        }

        // Gravity is applied at twice its value, so the defaults peak at about 1.5 units, half of
        // jump.
        velocity.y += (gravity * 2f) * Time.deltaTime;
        ctrl.Move(velocity * Time.deltaTime);
    }
}
