/*
 * Any 2D collision with this object sets the shared Glob12.canClick flag, which lets the reload
 * sound be replayed.
 */
using UnityEngine;
using EduUtils.Events;

public class ObstacleUpAndDown : MonoBehaviour
{
    private void OnCollisionEnter2D()
    {
        Glob12.canClick = true;
    }
}
