/*
 * Moves the camera each physics step part of the way toward the target plus offset, keeping the z
 * it had at Start; while clamped is true, the goal is first limited to a box of ±5.5 by ±3.8 world
 * units.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField]
    private Vector2 offset = new Vector2(0, 0);
    [SerializeField]
    private float speedToTarget = 5;
    private bool canMove = true;
    public bool clamped = true;
    public Transform target;

    private Vector3 myPosition;

    private void Start()
    {
        myPosition = transform.position;
    }

    private void FixedUpdate()
    {
        if (canMove)
        {
            Follow();
        }
    }

    private void Follow()
    {
        Vector3 tempTarget = Vector3.zero;
        if (clamped)
        {
            tempTarget = new Vector3(
                Mathf.Clamp(target.position.x + offset.x, -5.5f, 5.5f),
                Mathf.Clamp(target.position.y + offset.y, -3.8f, 3.8f),
                myPosition.z);
        }
        else
        {
            tempTarget = new Vector3(
                target.position.x + offset.x,
                target.position.y + offset.y,
                myPosition.z);
        }
        
        // Time.deltaTime inside FixedUpdate equals the fixed step, so with speedToTarget 5 and a
        // 0.02 s step the camera closes 10% of the remaining gap each step and eases in.
        transform.position = Vector3.Lerp(transform.position, tempTarget, speedToTarget * Time.deltaTime);
    }
}
