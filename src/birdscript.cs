/*
 * Drives flying objects back and forth, with distance and duration chosen by object name: blimp,
 * plane, spaceship or anything else. Each flight moves the object along its local x, turns it
 * round, returns it to its start position and restores its start rotation. Objects that are not
 * one of the three vehicles also flip between two child mesh renderers to animate. The one named
 * bird1 alternates each flight with a trip to a fixed local point, where it shows a third renderer
 * before returning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class birdscript : MonoBehaviour
{
    /// <summary>
    /// Defaults for objects with other names: 25 units each way over 5 s.
    /// </summary>
    float movenum = 25.0f;
    float movetime = 5.0f;
    MeshRenderer[] frames;
    Vector3 birdInitialPos;
    Vector3 birdInitialRot;
    // Use this for initialization
    void Start()
    {
        birdInitialPos = transform.position;
        birdInitialRot = transform.localEulerAngles;
        if (transform.name == "blimp")
        {
            movenum = 4.0f;
            movetime = 20.0f;
        }
        else if (transform.name == "plane" || transform.name == "spaceship")
        {
            movenum = 250.0f;
            movetime = 20.0f;
        }
        // Only objects that are none of the three vehicles get the frame animation, which needs at
        // least two child mesh renderers.
        if (transform.name != "blimp" && transform.name != "plane" && transform.name != "spaceship")
        {
            startDogAnim();
        }
        if (transform.name == "bird1")
        {
            StartCoroutine("startBird1");   
        }
        else
        {
            StartCoroutine("startBird");
        }
    }
    IEnumerator startBird()
    {
        while (true)
        {
            flyBird();
            // The wait of 2*movetime spans the two movement legs, e.g. 10 s for the 5 s default.
            yield return new WaitForSeconds(movetime*2);
        }    
    }
    IEnumerator startBird1()
    {
        while (true)
        {
            flyBird();
            // bird1 keeps the default 5 s legs, and the sit trip's tweens total about 30.2 s,
            // inside the 32 s wait that follows.
            yield return new WaitForSeconds(10);
            SitBird();
            yield return new WaitForSeconds(32);
        }
    }
    void flyBird()
    {
        Sequence moveSeq;
        moveSeq = DOTween.Sequence();
        var birdMove = transform.DOBlendableLocalMoveBy(new Vector3(
            movenum, 0.0f, 0.0f), movetime).SetEase(Ease.Linear);
        // LocalAxisAdd turns 180 degrees about the object's own y axis so it faces back before the
        // return leg.
        var birdRotate = transform.DOBlendableRotateBy(new Vector3(0.0f, 180.0f, 0.0f), 0.1f, RotateMode.LocalAxisAdd);
        // The return leg targets the stored world position instead of moving back by -movenum, so
        // each loop ends exactly where it began.
        var birdMove1 = transform.DOMove(birdInitialPos, movetime).SetEase(Ease.Linear);
        var birdRotate1 = transform.DOLocalRotate(birdInitialRot, 0.1f);
        moveSeq.Append(birdMove);
        moveSeq.Append(birdRotate);
        moveSeq.Append(birdMove1);
        moveSeq.Append(birdRotate1);
        moveSeq.Play();
    }
    void SitBird()
    {
        Sequence moveSeq;
        moveSeq = DOTween.Sequence();
        var birdMove = transform.DOLocalMove(new Vector3(
            -2.5f, 18.0f, 4.8f), 10.0f);
        var birdRotate = transform.DOLocalRotate(new Vector3(0.0f, 270.0f, 0.0f), 0.1f);
        var birdMove1 = transform.DOBlendableLocalMoveBy(new Vector3(
            -30.0f, 0.0f, 0.0f), 10.0f);
        var birdRotate1 = transform.DOBlendableRotateBy(new Vector3(0.0f, 270.0f, 0.0f), 0.1f);
        var birdMove2 = transform.DOMove(birdInitialPos, 10.0f);
        var birdRotate2 = transform.DORotate(birdInitialRot, 0.1f);
        moveSeq.Append(birdMove);
        moveSeq.Append(birdRotate);
        moveSeq.AppendCallback(() => 
        {
            stopAnim();
        });

        // The object stays still for 10 s between stopping and restarting the frame animation.
        moveSeq.AppendInterval(10);
        moveSeq.AppendCallback(() => 
        {
            startAnim();
        });
        moveSeq.Append(birdRotate1);
        moveSeq.Append(birdMove2).Play();
    }
    void stopAnim()
    {
        // Stopping by name works because the coroutine was started by name.
        StopCoroutine("playTailAnim");
        // Needs at least three renderers; only the third stays visible while the object is parked.
        frames[0].enabled = false;
        frames[1].enabled = false;
        frames[2].enabled = true;
    }
    void startAnim()
    {
        StartCoroutine("playTailAnim");
        startDogAnim();
    }
    // Update is called once per frame
    void Update()
    {
    }
    void startDogAnim()
    {
        // GetComponentsInChildren also returns a renderer on this object itself, in hierarchy
        // order.
        frames = gameObject.GetComponentsInChildren<MeshRenderer>();
        for(int i = 0; i < frames.Length; i++)
        {
            frames[i].enabled = false;
        }
        frames[0].enabled = true;
        StartCoroutine("playTailAnim");
    }
    IEnumerator playTailAnim()
    {
        foreach (MeshRenderer frame in frames)
        {
            frame.enabled = false;
        }
        // Runs until stopped, alternating the first two renderers every 0.15 s.
        for (; ; )
        {
            float waittime = 0.15f;
            frames[0].enabled = false;
            frames[1].enabled = true;
            yield return new WaitForSeconds(waittime);
            frames[1].enabled = false;
            frames[0].enabled = true;
            yield return new WaitForSeconds(waittime);
        }      
    }
}
