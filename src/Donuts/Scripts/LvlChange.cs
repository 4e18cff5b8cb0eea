/*
 * Steps through seven level objects, with counter as the index of the active one. nextLvl fades
 * whiteBg in, swaps levels in kovetkezo at full white and fades out from 0.4 s; when counter
 * reaches 7 it ends with die(1) instead. DonutCode reads counter and whiteBg to restart a level.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using DG.Tweening;

public class LvlChange : MainGameScript
{

    public GameObject[] lvls = new GameObject[7];
    public int counter;
    public SpriteRenderer whiteBg;

    SoundManager sManager;
    SoundClip bgClip;
    public AudioClip bg;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
    }

    public void nextLvl()
    {
        counter++;
        if (counter == 7)
        {
            Debug.Log("WINNER!!!!");
            die(1);
            return;
        }
        whiteBg.gameObject.SetActive(true);
        whiteBg.DOFade(1, 0.35f).OnComplete(kovetkezo);
        whiteBg.DOFade(0, 0.35f).SetDelay(0.4f);
    }

    void kovetkezo()
    {
        // Example: when counter goes from 2 to 3, lvls[2] is hidden and lvls[3] is shown.
        lvls[counter-1].SetActive(false);
        lvls[counter].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
