/*
 * Drives the player character: Update reads the keyboard axes into direction, and FixedUpdate
 * moves the Rigidbody2D with it and sends the same values to the Animator. Pressing Space runs the
 * Interact coroutine, which locks movement, waits, then acts on the collider stored by the last
 * ShootRay call: an obstacle is hit, an npc is marked found and counted down in GameManager, and
 * no target only plays a sound. RayEvent on a child object calls the ShootRay methods, and
 * GameManager freezes all input through SetPlayerControlsActive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Player : MonoBehaviour
{
    [SerializeField]
    private float speed = 5;
    [SerializeField] 
    private Rigidbody2D rb;
    [SerializeField] 
    private Animator anim;
    [SerializeField]
    private LayerMask interactionMask = 14;
    [SerializeField]
    private float interactionDistance = 1;
    [SerializeField]
    private GameObject interactionAlert;

    [Header("Audios")]
    [SerializeField]
    private AudioClip walkAudio;
    [SerializeField]
    private AudioClip interactAudio;
    [SerializeField]
    private AudioClip foundAudio;
    [SerializeField]
    private AudioClip obstclAudio;

    /// <summary>
    /// GameManager sets this through SetPlayerControlsActive; while it is false, input is ignored
    /// and direction stays zero.
    /// </summary>
    private bool gameActive = true;
    /// <summary>
    /// Cleared only while Interact runs, so the player stands still during an interaction.
    /// </summary>
    private bool canMove = true;
    private Vector2 direction;
    private bool isInteracting;
    /// <summary>
    /// Collider from the most recent ShootRay call; Interact reads it after its first wait and
    /// clears it when done.
    /// </summary>
    private Collider2D objectToInteract;
    private RaycastHit2D interactRay;
    private AudioSource myAudio;


    private void Awake()
    {
        if (!rb)
        {
            rb = GetComponent<Rigidbody2D>();
        }
        if (!anim)
        {
            anim = GetComponentInChildren<Animator>();
        }
        myAudio = GetComponent<AudioSource>();
    }

    private void Update()
    {
        PlayerInput();
    }

    private void FixedUpdate()
    {
        Move(direction);
    }

    public void SetPlayerControlsActive(bool value)
    {
        gameActive = value;
    }

    private void PlayerInput()
    {
        if (gameActive)
        {
            // isInteracting blocks a second press from restarting Interact halfway, which would
            // leave canMove and isInteracting unreset by the stopped run.
            if (Input.GetKeyDown(KeyCode.Space) && !isInteracting)
            {
                StopAllCoroutines();
                StartCoroutine(Interact());
            }

            if (canMove)
            {
                direction = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

                // The last-facing values change only on nonzero input, so the idle pose keeps the
                // direction of the last movement.
                if (direction.x > 0 || direction.x < 0 || direction.y > 0 || direction.y < 0)
                {
                    anim.SetFloat("LastHorizontal", direction.x);
                    anim.SetFloat("LastVertical", direction.y);
                }
            }
            else
            {
                direction = Vector2.zero;
            }
        }
        else
        {
            direction = Vector2.zero;
        }       
    }

    private void Move(Vector2 dir)
    {
        anim.SetFloat("Horizontal", dir.x);
        anim.SetFloat("Vertical", dir.y);

        // The walk clip starts only when the source is silent, so holding a key does not stack
        // overlapping clips.
        if (dir.x != 0 || dir.y != 0)
        {
            if (!myAudio.isPlaying)
            {
                myAudio.PlayOneShot(walkAudio);
            }
        }
        // Normalizing keeps diagonal speed equal to straight speed: input (1,1) becomes about
        // (0.71,0.71), so at speed 5 and a 0.02 s step the player moves 0.1 units either way.
        rb.MovePosition(rb.position + dir.normalized * speed * Time.fixedDeltaTime);
    }

    private IEnumerator Interact()
    {
        anim.SetTrigger("Interact");
        isInteracting = true;
        canMove = false;
        // objectToInteract is read only after this 0.2 s wait, so a ShootRay call made during the
        // wait still counts.
        yield return new WaitForSeconds(0.2f);

        if(objectToInteract != null)
        {
            if(objectToInteract.tag == "obstacle")
            {
                objectToInteract.GetComponent<Obstacles>().HitObject();
                myAudio.Stop();
                myAudio.PlayOneShot(obstclAudio);
            }
            else if(objectToInteract.tag == "npc")
            {
                // The found logic sits on a child of the npc collider; SubtractFriends lowers the
                // count that UIHandler shows and End uses to pick the ending.
                objectToInteract.GetComponentInChildren<InteractAnimations>().Founded();
                myAudio.Stop();
                myAudio.PlayOneShot(foundAudio);
                GameManager.instance.SubtractFriends();
            }
        }
        else
        {
            myAudio.Stop();
            myAudio.PlayOneShot(interactAudio);
        }
        
        yield return new WaitForSeconds(0.2f);
        isInteracting = false;
        canMove = true;
        objectToInteract = null;
    }

    /// <summary>
    /// Any trigger contact shows the alert, whatever the other collider is.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        interactionAlert.SetActive(true);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        interactionAlert.SetActive(false);
    }

    public void ShootRayUp()
    {
        // Only colliders in interactionMask within interactionDistance count; a miss clears the
        // stored target so an old hit is not reused.
        interactRay = Physics2D.Raycast(transform.position, Vector2.up, interactionDistance, interactionMask);
        if (interactRay.collider != null)
        {
            objectToInteract = interactRay.collider;            
        }
        else
        {
            objectToInteract = null;
        }
    }

    public void ShootRayDown()
    {
        interactRay = Physics2D.Raycast(transform.position, Vector2.down, interactionDistance, interactionMask);
        if (interactRay.collider != null)
        {
            objectToInteract = interactRay.collider;
        }
        else
        {
            objectToInteract = null;
        }

    }

    public void ShootRayLeft()
    {
        interactRay = Physics2D.Raycast(transform.position, Vector2.left, interactionDistance, interactionMask);
        if (interactRay.collider != null)
        {
            objectToInteract = interactRay.collider;
        }
        else
        {
            objectToInteract = null;
        }

    }

    public void ShootRayRight()
    {
        interactRay = Physics2D.Raycast(transform.position, Vector2.right, interactionDistance, interactionMask);
        if (interactRay.collider != null)
        {
            objectToInteract = interactRay.collider;
        }
        else
        {
            objectToInteract = null;
        }

    }

    /// <summary>
    /// Draws the four ray lengths in the editor to show the reach of interactionDistance.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position, transform.position + new Vector3(0, interactionDistance, 0));
        Gizmos.DrawLine(transform.position, transform.position - new Vector3(0, interactionDistance, 0));
        Gizmos.DrawLine(transform.position, transform.position + new Vector3(interactionDistance, 0, 0));
        Gizmos.DrawLine(transform.position, transform.position - new Vector3(interactionDistance, 0, 0));
    }
}
