/*
 * Drives a 2D player character. It moves the player from the horizontal axis and sets the left and
 * right animator flags. The player can jump again only after touching an object tagged "ground".
 * While the player stands inside a "Boiler" trigger, pressing E or joystick button 1 asks
 * N1Controller to open that boiler's puzzle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public float speed = 0.1f;
    public float jumpHeight = 300;
    public Nivel1Controller N1Controller;
    private GameObject puzzleGO;
    private Rigidbody2D rb2D;
    private bool isJumping, triggered;
    private Animator animator;
    void Start()
    {
        rb2D = transform.GetComponent<Rigidbody2D>();
        animator = transform.GetComponent<Animator>();
        isJumping = false;
        triggered = false;
    }

    void Update()
    {
        if(Input.GetAxis("Horizontal") != 0) {
            // Translate runs once per frame without deltaTime, so speed is a distance per frame
            // and the real speed depends on frame rate.
            float x = Input.GetAxis("Horizontal") * speed;
            transform.Translate(x,0,0);
            // Axis values between -0.1 and 0.1, other than 0, still move the player but leave the
            // animation flags as they were.
            if(Input.GetAxis("Horizontal") > 0.1) {
                animator.SetBool("left", false);
                animator.SetBool("right", true);
            }
            if(Input.GetAxis("Horizontal") < -0.1) {
                animator.SetBool("right", false);
                animator.SetBool("left", true);
            }
        }
        if(Input.GetAxis("Horizontal")== 0 ) {
             animator.SetBool("right", false);
                animator.SetBool("left", false);
        }
        if(Input.GetKeyDown("joystick button 0") || Input.GetKeyDown(KeyCode.Space)) {
            // isJumping is cleared only in OnCollisionEnter2D on a "ground" collision, so there is
            // no second jump in the air.
            if(!isJumping) {
                isJumping = true;
                rb2D.AddForce(Vector2.up*jumpHeight);
        }
          
        }
        
        if(Input.GetKeyDown("joystick button 1") || Input.GetKeyDown(KeyCode.E)) {
            if(triggered) {
                N1Controller.ShowPuzzle(puzzleGO);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D col) {
        if(col.gameObject.tag == "ground") {
            isJumping = false;
        }
    }
    void OnTriggerEnter2D(Collider2D col) {
        if(col.gameObject.tag == "Boiler") {
            // The last boiler entered is stored as the puzzle to open.
            puzzleGO = col.gameObject;
            triggered = true;
        }
    }
    void OnTriggerExit2D(Collider2D other) {
        if(other.gameObject.tag == "Boiler") {
            // puzzleGO is kept, but triggered going false stops the interact key from opening it.
            triggered = false;
        }
    }


}
