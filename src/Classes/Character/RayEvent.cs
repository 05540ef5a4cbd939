/*
 * Gives a child object of the player four public methods that forward to the matching Player ray
 * method; if no Player is assigned, the nearest one up the hierarchy is used.
 */
using UnityEngine;

public class RayEvent : MonoBehaviour
{
    [SerializeField]
    private Player myPlayer;

    private void Awake()
    {
        if (!myPlayer)
        {
            myPlayer = GetComponentInParent<Player>();
        }
    }

    public void RunRayUp()
    {
        myPlayer.ShootRayUp();
    }

    public void RunRayDown()
    {
        myPlayer.ShootRayDown();
    }

    public void RunRayLeft()
    {
        myPlayer.ShootRayLeft();
    }

    public void RunRayRight()
    {
        myPlayer.ShootRayRight();
    }

}
