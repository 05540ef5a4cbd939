/*
 * Loops a sprite array on the renderer at frameSampling sprites per second.
 */
using UnityEngine;

public class SimpleAnim : MonoBehaviour
{
    [SerializeField]
    private int frameSampling = 8;
    [SerializeField]
    private SpriteRenderer myRenderer;
    float frameRate;
    int currentFrame;
    float timer;
    [SerializeField]
    private Sprite[] myAnimation;

    void Start()
    {
        if(!myRenderer)
        {
            myRenderer = GetComponent<SpriteRenderer>();
        }
        // With frameSampling 8, each sprite stays on screen for 0.125 s.
        frameRate = 1f / frameSampling;
        if (myAnimation != null)
        {
            myRenderer.sprite = myAnimation[0];
        }
    }

    void Update()
    {
        TimeLine(myAnimation);
    }

    void TimeLine(Sprite[] animation)
    {
        timer += Time.deltaTime;
        if (timer >= frameRate)
        {
            // Subtracting instead of resetting keeps the leftover time, so pacing stays even when
            // frame times vary; the modulo wraps back to the first sprite.
            timer -= frameRate;
            currentFrame = (currentFrame + 1) % animation.Length;
            myRenderer.sprite = animation[currentFrame];
        }
    }
}
