/*
 * Builds and replays a hinged floor opening over a pipe. On start it halves a tagged shadow and
 * builds one paused, reusable DOTween sequence. In that sequence the pipe snaps to its start
 * height and then 0.2 above it, and the mud child rises back into place. Each tagged floor piece
 * swings open over 0.2 s and then bounces for 0.2 s, while the shadow grows back to full size.
 * playFirst opens the floor after a short delay; playAnim first runs the opening 0.2 s in reverse
 * to close it, then opens it again.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Soomla.Store.SausageDogDiving;

public class animateFloor : MonoBehaviour
{
    Vector3 rot;
    Vector3 punchRot;
    Vector3 initialRot;
        private GameObject pipeMud;
    private Sequence openSeq, closeSeq;
        GameObject pipeShadow;
    Vector3 pipeShadowInitialScale;
    void Start()
    {
        // The original scale is read before halving because loadAnim tweens the shadow back to
        // this stored value, so it must be set before loadAnim runs.
        pipeShadow = GameObject.FindGameObjectWithTag("pipeShadow");
        pipeShadowInitialScale = pipeShadow.transform.localScale;
        pipeShadow.transform.localScale = new Vector3(pipeShadowInitialScale.x / 2,
            pipeShadowInitialScale.y / 2, pipeShadowInitialScale.z / 2);
        loadAnim();
    }

    /** Play the floor hinge animation */
    public void playAnim()
    {
        // Goto(0.2) lands where the pieces have finished rotating and their bounce has not yet
        // begun; playing backwards from there swings them shut, and the coroutine then reopens
        // them.
        openSeq.Rewind();
        openSeq.Goto(0.2f);
        openSeq.PlayBackwards();
        StartCoroutine("playFwdLong");
    }
    public void playFirst()
    {
        StartCoroutine("playFwd");
    }
    IEnumerator playFwd()
    {
        yield return new WaitForSeconds(0.4f);
        openSeq.PlayForward();
    }
    IEnumerator playFwdLong()
    {
        // A score of zero outside the first round gets the longer 1.5 s pause before reopening;
        // every other case waits 0.5 s.
        if(ScoreManager.score == 0 && !ScoreManager.isFirstRound)
        {
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);      
        }
        openSeq.PlayForward();
    }
    void loadAnim()
    {
        float bounceFactor = 20.0f;
        openSeq = DOTween.Sequence();
        pipeMud = transform.FindChild("pipemud2").gameObject;

        Vector3 pipeInitPos = transform.position;
        Vector3 mudInitPos = pipeMud.transform.localPosition;
        //Ensures the mud position is below the hole
        Vector3 tmpPos = pipeMud.transform.position;
        // mudInitPos was read before this one-unit world shift, so the later tween raises the mud
        // back to its original local height.
        pipeMud.transform.position = new Vector3(tmpPos.x, tmpPos.y - 1, tmpPos.z);
        // The two 0.01 s moves fill 0 to 0.02 s of the timeline, and the appended mud tween then
        // runs from 0.02 to 0.42 s.
        openSeq.Append(
            transform.DOMoveY(pipeInitPos.y, 0.01f));
        openSeq.Append(
            transform.DOMoveY(pipeInitPos.y + 0.2f, 0.01f));
        openSeq.Append(
            pipeMud.transform.DOLocalMoveY(mudInitPos.y, 0.4f));
        // rot and punchRot are fields, so a tagged child whose name matches no case reuses the
        // angles of the previous match.
        foreach (Transform child in transform)
        {
            GameObject go = child.gameObject;
            if (go.tag == "floorPeice")
            {
                switch (go.transform.name)
                {
                    case "peice_1":
                        rot = new Vector3(-120.0f, 45.0f, 0.0f);
                        punchRot = new Vector3(-bounceFactor, 0.0f, 0.0f);
                        break;
                    case "peice_2":
                        rot = new Vector3(0.0f, 0.0f, 120.0f);
                        punchRot = new Vector3(0.0f, 0.0f, bounceFactor);
                        break;
                    case "peice_3":
                        rot = new Vector3(0.0f, 45.0f, 120.0f);
                        punchRot = new Vector3(0.0f, 0.0f, bounceFactor);
                        break;
                    case "peice_4":
                        rot = new Vector3(120.0f, 0.0f, 0.0f);
                        punchRot = new Vector3(bounceFactor, 0.0f, 0.0f);
                        break;
                    case "peice_5":
                        rot = new Vector3(120.0f, 45.0f, 0.0f);
                        punchRot = new Vector3(-bounceFactor, 0.0f, 0.0f);
                        break;
                    case "peice_6":
                        rot = new Vector3(0.0f, 0.0f, -120.0f);
                        punchRot = new Vector3(0.0f, 0.0f, -bounceFactor);
                        break;
                    case "peice_7":
                        rot = new Vector3(0.0f, 45.0f, -120.0f);
                        punchRot = new Vector3(0.0f, 0.0f, -bounceFactor);
                        break;
                    case "peice_8":
                        rot = new Vector3(-120.0f, 0.0f, 0.0f);
                        punchRot = new Vector3(-bounceFactor, 0.0f, 0.0f);
                        break;
                }
                var animate = go.transform.DOLocalRotate(rot, 0.2f);
                var bounce = go.transform.DOPunchRotation(punchRot, 0.2f, 10, 1);
                // Insert places tweens at fixed times rather than appending them, so all pieces
                // rotate together from 0 s and all bounces start together at 0.2 s.
                openSeq.Insert(0.0f, animate);
                openSeq.Insert(0.2f, bounce);
            }
            var shadowAnim = pipeShadow.transform.DOScale(pipeShadowInitialScale, 0.4f);
            openSeq.Insert(0.0f, shadowAnim);
            // With auto-kill off, the sequence survives completion and can be rewound and replayed
            // by playAnim; Pause keeps it from starting on its own.
            openSeq.SetAutoKill(false);
            openSeq.Pause();
        }
    }
}
