/*
 * Animates a circular mask by writing a Radius value to the image's material: after half a second
 * it grows toward 1 while isStarting is true and shrinks toward 0 otherwise. Other scripts flip
 * isStarting at any time to reverse it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenTransition : MonoBehaviour
{
    public Image maskTransition;
    public bool isStarting;
    private float m_counter;
    private float circleRadius;

    private void Start()
    {
        if(isStarting)
        {
            circleRadius = 0;
            maskTransition.material.SetFloat("Radius", circleRadius);
        }
        else
        {
            circleRadius = 1;
            maskTransition.material.SetFloat("Radius", circleRadius);
        }
    }

    void Update()
    {
        m_counter += Time.deltaTime;
        if (m_counter > 0.5)
        {
            if (isStarting)
            {
                if (circleRadius < 1)
                {
                    // Radius changes by deltaTime each frame, so a full open or close takes about
                    // one second and may pass 1 or 0 by one frame's step.
                    circleRadius += Time.deltaTime;
                    maskTransition.material.SetFloat("Radius", circleRadius);
                }
            }
            else if (circleRadius > 0)
            {
                circleRadius -= Time.deltaTime;
                maskTransition.material.SetFloat("Radius", circleRadius);
            }
        }
    }
    
}
