/*
 * Reacts to the player's hit on an obstacle: SetAnimPositions records the sprite's resting and
 * raised positions, and HitObject starts a jump along an AnimationCurve together with a fade that
 * destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacles : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer myRenderer;
    [SerializeField]
    private float jumpAmount = 1;
    [SerializeField]
    private float fadingTime = 0.5f;
    [SerializeField]
    private AnimationCurve animationCurve;
    [SerializeField]
    private float duration = 1; //Duration of the whole thing
    /// <summary>
    /// Set by SetAnimPositions, which must run after the obstacle is placed or the jump starts from
    /// the old spot.
    /// </summary>
    private Vector3 startingPos;
    private Vector3 finalPos;

    private bool hit;

    private void Awake()
    {
        myRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    public void SetAnimPositions()
    {
        startingPos = myRenderer.transform.position;
        finalPos = new Vector3(startingPos.x, startingPos.y + jumpAmount, startingPos.z);
    }

    public void HitObject()
    {
        // hit keeps a second hit from starting the coroutines again.
        if (!hit)
        {
            hit = true;
            StopAllCoroutines();
            StartCoroutine(FadeOut());
            StartCoroutine(Jumping());
        }
               
    }

    private IEnumerator Jumping()
    {
        hit = true;
        float elapsed = 0.0f;

        while (elapsed <= duration)
        {
            float tNormalized = elapsed / duration;
            float hop = animationCurve.Evaluate(tNormalized);

            elapsed += Time.deltaTime;
            // LerpUnclamped lets curve values above 1 or below 0 carry the sprite past finalPos or
            // below its start.
            Vector3 jump = Vector3.LerpUnclamped(startingPos, finalPos, hop);
            myRenderer.transform.position = jump;

            yield return null;
        }

        hit = false;
    }

    
    private IEnumerator FadeOut()
    {
        hit = true;
        for (float i = fadingTime; i >= 0; i -= Time.deltaTime)
        {
            myRenderer.color = new Vector4(1, 1, 1, i);
         

            yield return null;
        }
        // With the default fadingTime 0.5 and duration 1, this destroy comes before the jump
        // finishes, and Jumping ends with the object.
        Destroy(gameObject);
        
    }
}
