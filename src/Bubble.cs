/*
 * Marks a drifting bubble, keeping the point it is tweening toward and its spawn time.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Interface;


public class Bubble : MonoBehaviour
{

    public Vector3 destionation;
    public float createdTime;

    public void Awake()
    {
        createdTime = Time.time;
    }
}
