/*
 * Animates an npc sprite by looping one of three sprite arrays chosen by myState. Founded, called
 * by Player, reports this npc's index to GameManager, switches to the found loop and shows a
 * dialog, then after half a second fades the sprite out and destroys the parent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractAnimations : MonoBehaviour
{
    public enum State
    {
        idle,
        crouch,
        found
    }

    
    [SerializeField]
    private int frameSampling = 8;
    [SerializeField]
    private int index;
    [SerializeField]
    private float fadingTime = 0.3f;
    private float frameRate;

    public State myState = State.crouch;
    [SerializeField]
    private Sprite[] idleAnim;
    [SerializeField]
    private Sprite[] crouchAnim;
    [SerializeField]
    private Sprite[] foundAnim;
    [SerializeField]
    private GameObject Dialog;
    [SerializeField]
    private SpriteRenderer myRenderer;
    private int currentFrame;
    private float timer;

    /// <summary>
    /// Set once the fade starts, so later calls to Founded do not restart it.
    /// </summary>
    private bool fading;

    void Start()
    {
        if(myRenderer == null) { myRenderer = GetComponent<SpriteRenderer>(); }
        frameRate = 1f / frameSampling;
        switch (myState)
        {
            case State.idle:
                myRenderer.sprite = idleAnim[0];
                break;
            case State.crouch:
                myRenderer.sprite = crouchAnim[0];
                break;
            case State.found:
                myRenderer.sprite = foundAnim[0];
                break;
            // Reached only for a State value outside the three named ones.
            default:
                Destroy(gameObject);
                break;
        }
    }

    
    void Update()
    {
        switch (myState)
        {
            case State.idle:
                TimeLine(idleAnim);
                break;
            case State.crouch:
                TimeLine(crouchAnim);
                break;
            case State.found:
                TimeLine(foundAnim);
                break;
            default:
                break;
        }
    }

    void TimeLine(Sprite[] animation)
    {
        timer += Time.deltaTime;
        if (timer >= frameRate)
        {
            timer -= frameRate;
            // currentFrame is shared by all states, so after a state change the loop continues
            // from the old position, taken modulo the new array's length.
            currentFrame = (currentFrame + 1) % animation.Length;
            myRenderer.sprite = animation[currentFrame];
        }
    }

    public void Founded()
    {
        GameManager.instance.AppearFriends(index);
        myState = State.found;
        Dialog.SetActive(true);
        if (!fading)
        {
            StopAllCoroutines();
            StartCoroutine(FadeOut());
        }
        
    }

    private IEnumerator FadeOut()
    {
        fading = true;
        yield return new WaitForSeconds(0.5f);
        // Alpha runs from fadingTime down to 0, so with 0.3 the sprite first drops to 30% opacity
        // and then fades out over about 0.3 s.
        for (float i = fadingTime; i >= 0; i -= Time.deltaTime)
        {
            myRenderer.color = new Vector4(1, 1, 1, i);
            
            yield return null;
        }
        // Destroys the parent object, not only the one holding this component.
        Destroy(transform.parent.gameObject);
    }
}
