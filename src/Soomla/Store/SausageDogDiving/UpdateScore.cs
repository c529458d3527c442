/*
 * Scores a landing when an object tagged "Dog" enters this trigger, and drives the feedback around
 * it. Start caches scene objects by tag. OnTriggerEnter then latches the dog's dogHit flag and
 * switches off floor collisions. It starts timed coroutines that reset the dog mesh, reload the
 * cannon and show the new score, and it swings the speedometer by the time since the dog's
 * startTouchTime. The score is checked against the stored high score to launch either a record
 * celebration or a bobbing near-record marker. A long enough interval also runs perfect, which
 * bursts coin particles and grants coins to the store inventory.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SmartLocalization;
using DG.Tweening;


namespace Soomla.Store.SausageDogDiving {
    public class UpdateScore : MonoBehaviour
    {
        ParticleSystem coinParticles;
        ParticleSystem speedoParticles;

        CanvasGroup coinBonusCanvas;
        int highScore;
        GameObject scoreTrigger;
        GameObject highScoreMark;
        CannonManager cannon;
        GameObject pipeExtender;

        GameObject trophy;
        Vector3 trophyPos;

        /// <summary>
        /// Coins per perfect hit; it sets the particle cap, the coin script's total and the
        /// inventory grant, so all three stay equal.
        /// </summary>
        int giftAmmount = 5;

        GameObject speedo;
        GameObject speedoBox;

        Text scoreText;

        MenuScript menuscript;
        AudioSource thoopAudio;
        AudioSource scoredAudio;
        AudioSource highScoreAudio;
        public AudioClip[] fastthoops;
        public AudioClip[] slowthoops;

        FireDog dogScript;

        Collider floorCollider;
        Collider floorBottomCollider;
        Rigidbody floorBody;
        Rigidbody floorBottomBody;

        GameObject highScorePopUp;



        void Start()
        {
            dogScript = GameObject.FindGameObjectWithTag("Dog").GetComponent<FireDog>();
            menuscript = GameObject.FindGameObjectWithTag("Menu").GetComponent<MenuScript>();
            scoreText = GameObject.FindGameObjectWithTag("GOScore").GetComponent<Text>();
            coinParticles = GameObject.FindGameObjectWithTag("coinExplosion").GetComponent<ParticleSystem>();
            speedoParticles = GameObject.FindGameObjectWithTag("speedoExplosion").GetComponent<ParticleSystem>();
            speedo = GameObject.FindGameObjectWithTag("speedo");
            speedoBox = speedo.transform.parent.gameObject;
            cannon = GameObject.FindGameObjectWithTag("Cannon").GetComponent<CannonManager>();
            highScoreMark = GameObject.FindGameObjectWithTag("highScoreMark");
            highScoreAudio = highScoreMark.GetComponent<AudioSource>();
            
            GameObject coinBonus = GameObject.Find("coinBonus");
            coinBonusCanvas = coinBonus.GetComponent<CanvasGroup>();
            // Read once here and read again at the start of every loadCannon, so a record saved
            // elsewhere between rounds reaches the comparison in OnTriggerEnter.
            highScore = PlayerPrefs.GetInt("highScore");
            scoreTrigger = GameObject.FindGameObjectWithTag("scoreTrigger");
            pipeExtender = GameObject.FindGameObjectWithTag("pipeBottom");
            GameObject highScoreBalloons = GameObject.FindGameObjectWithTag("highScoreBalloons");
            trophy = highScoreBalloons.transform.parent.FindChild("trophy").gameObject;
            trophyPos = trophy.transform.localPosition;

            // Relies on order: the first AudioSource on this object plays the thoop clip and the
            // second the score chime; with fewer than two, indexing throws.
            AudioSource[] dualAudio = GetComponents<AudioSource>();
            thoopAudio = dualAudio[0];
            scoredAudio = dualAudio[1];
            floorCollider = GameObject.FindGameObjectWithTag("Floor").GetComponent<BoxCollider>();
            floorBody = GameObject.FindGameObjectWithTag("Floor").GetComponent<Rigidbody>();

            highScorePopUp = GameObject.FindGameObjectWithTag("highScorePopup");
            // A zero-duration tween hides the popup at once, until a record is beaten.
            highScorePopUp.transform.DOScale(new Vector3(0, 0, 0), 0);


        }



        // Wait and then reset the cannon
        IEnumerator loadCannon() {
            // StartCoroutine runs this up to its first yield immediately, so this read happens
            // before OnTriggerEnter increments the score and compares against it.
            highScore = PlayerPrefs.GetInt("highScore");
            yield return new WaitForSeconds(0.3f);
            cannon.loadCannon();

            // Wait and turn on the speedo
            yield return new WaitForSeconds(0.3f);
            speedoBox.SetActive(true);
            speedoBox.transform.DOScale(0.014f, 0);

            //  Enable colliders again
            yield return new WaitForSeconds(1f);
            // Restores what OnTriggerEnter switched off, 1.6 s after the hit, so the floor stays
            // without collisions for the whole reset.
            floorCollider.enabled = true;
            floorBody.detectCollisions = true;

        }

        IEnumerator updateScore(){
            yield return new WaitForSeconds(1f);
            // Shown one second after the hit, so the text lags the already-incremented
            // ScoreManager.score.
            scoreText.text = ScoreManager.score.ToString();
            scoredAudio.Play();
        }

        IEnumerator resetMesh(){
            yield return new WaitForSeconds(0.2f);
            dogScript.resetMesh();
        }

        // If hit floor head,
        // everything resets
        void OnTriggerEnter(Collider other)
        {
            // dogHit latches the first entry; later entries are ignored until other code clears
            // it.
            if (( other.gameObject.tag == "Dog" ) && ( dogScript.dogHit == false ))
            {
                dogScript.dogHit = true;
                floorCollider.enabled = false;
                floorBody.detectCollisions = false;
                StartCoroutine("resetMesh");

                menuscript.removeTutorial();
                StartCoroutine("loadCannon");

                Rigidbody dog = other.gameObject.GetComponent<Rigidbody>();

                // Calculate speed of hit
                float deltatime = Time.time - dogScript.startTouchTime;
                // A zero start time is treated as no recorded touch: 0.80001 gives rotationZ of
                // 0.015, so the needle barely moves and a slow sound plays.
                if (dogScript.startTouchTime == 0)
                    deltatime = 0.80001f;

                // Needle angle comes from the interval beyond 0.8 s: 0.9 s gives 150 degrees and
                // 0.83 s gives 45. Intervals under 0.8 s give negative angles, turning the needle
                // the other way.
                float rotationZ = (deltatime-0.8f) * 1500;

                // Swings to the hit angle, holds 0.3 s, returns to zero, then rests at 160
                // degrees.
                Sequence speedoSequence = DOTween.Sequence();
                speedoSequence.Append(speedo.transform.DOLocalRotate(new Vector3(0, 180, -1*rotationZ), 0.3f));
                speedoSequence.AppendInterval(0.3f);
                speedoSequence.Append(speedo.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.3f));
                speedoSequence.Append(speedo.transform.DOLocalRotate(new Vector3(0, 180, 160), 0.3f));
                speedoSequence.Play();

                // +1 Score
                ScoreManager.tutorialActive = false;
                ScoreManager.scored = true;
                ScoreManager.score++;
                StartCoroutine("updateScore");


                // Extend pipe
                pipeExtend pipeExtendScript = pipeExtender.GetComponent<pipeExtend>();
                pipeExtendScript.extendPipe();


                // Only the hit that first passes a stored record of at least 1 celebrates: a
                // record of 7 fires on score 8, not on 9.
                if (highScore >= 1 && ScoreManager.score == highScore + 1)
                {

                    TextMesh popupText = highScorePopUp.GetComponent<TextMesh>();
                    TextMesh popupBG = highScorePopUp.transform.GetChild(0).gameObject.GetComponent<TextMesh>();

                    popupText.font = ScoreManager.currentFont;
                    popupBG.font = ScoreManager.currentFont;

                    Renderer textRenderer = popupText.GetComponent<Renderer>();
                    Renderer BGRenderer = popupBG.GetComponent<Renderer>();

                    textRenderer.sharedMaterial = ScoreManager.currentFont.material;
                    BGRenderer.sharedMaterial = ScoreManager.currentFont.material;



                    LanguageManager lm = LanguageManager.Instance;
                    string highscoreText = lm.GetTextValue("Game.HighScore").ToUpper();

                    popupText.text = highscoreText;
                    popupBG.text = highscoreText;
                    highScorePopUp.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);

                    Bounds textBounds = highScorePopUp.GetComponent<Renderer>().bounds;
                    GameObject background = highScorePopUp.transform.FindChild("Cube").gameObject;
                    Renderer backgroundBounds = background.GetComponent<Renderer>();

                    background.transform.localScale = new Vector3(0, 0, background.transform.localScale.z);

                    // Background width starts at zero and grows one unit per step until its
                    // rendered bounds cover the text, then height the same way; 10 more units of
                    // width are then added as padding.
                    while (backgroundBounds.bounds.size.x < textBounds.size.x)
                    {
                        background.transform.localScale = new Vector3(background.transform.localScale.x + 1, background.transform.localScale.y, background.transform.localScale.z);
                    }

                    while (backgroundBounds.bounds.size.y < textBounds.size.y)
                    {
                        background.transform.localScale = new Vector3(background.transform.localScale.x, background.transform.localScale.y + 1, background.transform.localScale.z);
                    }
                    background.transform.localScale = new Vector3(background.transform.localScale.x + 10, background.transform.localScale.y, background.transform.localScale.z);


                    // Placed 15 units above this trigger before the sequence pops the popup in,
                    // punches it and shrinks it back to zero.
                    highScorePopUp.transform.position = new Vector3(highScorePopUp.transform.position.x, transform.position.y + 15, highScorePopUp.transform.position.z);

                    Sequence popupSequence = DOTween.Sequence();
                    popupSequence.Append(highScorePopUp.transform.DOScale(new Vector3(0.02f, 0.02f, 0.02f), 0.1f));
                    popupSequence.AppendInterval(0.5f);
                    popupSequence.Append(highScorePopUp.transform.DOScale(new Vector3(0.05f, 0.05f, 0.05f), 0.1f));
                    popupSequence.Append(highScorePopUp.transform.DOPunchScale(new Vector3(0.02f, 0.02f, 0.02f), 0.5f, 0, 1f));
                    popupSequence.AppendInterval(1f);
                    popupSequence.Append(highScorePopUp.transform.DOScale(new Vector3(0, 0, 0), 0.1f));
                    popupSequence.Play();

                    GameObject balloons = GameObject.FindGameObjectWithTag("highScoreBalloons");
                    ParticleSystem[] balls = balloons.GetComponentsInChildren<ParticleSystem>();
                    AudioSource balloonAud = balloons.GetComponent<AudioSource>();

                    balloonAud.Play();
                    balloonAud.PlayDelayed(0.5f);

                    foreach (ParticleSystem ball in balls)
                    {
                        ball.Play();
                    }
                    highScoreAudio.Play();

                    MeshRenderer[] partRenderArr = balloons.GetComponentsInChildren<MeshRenderer>();

                    foreach (MeshRenderer part in partRenderArr)
                    {
                        part.enabled = false;
                    }

                    // Viewport (0.1, 0.9) at depth 60 is near the top-left of the camera view. The
                    // trophy flies there and shrinks while the record marker sinks to y -10. After
                    // a 1 s pause the trophy returns to its start at scale 0.4 and the marker is
                    // switched off.
                    Vector3 trophyEndPos = Camera.main.ViewportToWorldPoint(new Vector3(0.1f, 0.9f, 60));
                    Vector3 trophyStartPos = trophy.transform.position;


                    Sequence trophySeq = DOTween.Sequence();

                    trophySeq.Append(trophy.transform.DOMove(trophyEndPos, 0.1f));
                    trophySeq.Append(trophy.transform.DOScale(0, 0.1f));
                    trophySeq.Join(highScoreMark.transform.DOMoveY(-10, 2));

                    trophySeq.AppendInterval(1f);

                    trophySeq.Append(trophy.transform.DOMove(trophyStartPos, 0.01f));
                    trophySeq.Append(trophy.transform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), 0.01f));

                    trophySeq.AppendCallback(() => {
                        highScoreMark.SetActive(false);
                    });

                    trophySeq.Play();

                    // Stops the near-record bobbing loop, since the marker is being removed.
                    DOTween.Kill("bobSeq");

                }
                else if (ScoreManager.score >= highScore - 2)
                {

                    // Within two points of the record the marker is shown and bobs, e.g. a record
                    // of 10 shows it for scores 8, 9 and 10; with a record of 0 this branch runs
                    // on every hit.
                    highScoreMark.SetActive(true);

                    trophy.transform.localPosition = trophyPos;

                    // Killing by id first keeps only one bob loop running, since this branch runs
                    // on every qualifying hit.
                    DOTween.Kill("bobSeq");

                    Sequence bobSeq = DOTween.Sequence();
                    bobSeq.SetId("bobSeq");
                    bobSeq.Append(highScoreMark.transform.DOBlendableLocalMoveBy(new Vector3(0, 0.3f, 0), 1));
                    bobSeq.Join(trophy.transform.DOBlendableLocalRotateBy(new Vector3(0, 180, 0), 1, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
                    bobSeq.Append(highScoreMark.transform.DOBlendableLocalMoveBy(new Vector3(0, -0.3f, 0), 1));
                    bobSeq.Join(trophy.transform.DOBlendableLocalRotateBy(new Vector3(0, 180, 0), 1, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
                    // -1 loops forever, so it ends only when killed by its id.
                    bobSeq.SetLoops(-1);
                    bobSeq.Play();

          
                }

                // Modify velocities for this mode
                Rigidbody floor = other.transform.GetComponent<Rigidbody>();

                // Despite its name this is the entering dog's Rigidbody; its motion is zeroed
                // before gravity is set.
                floor.angularVelocity = Vector3.zero;
                floor.velocity = Vector3.zero;

                float realYVelocity = floor.velocity.y;

                // Sets scene-wide gravity, which acts on every Rigidbody, not only the dog.
                Physics.gravity = new Vector3(0f, -200f, 0f);

                int thoopIndex = 0;
                Debug.Log("elapsed time: " + deltatime);

                // The 0.83 s threshold matches a 45-degree needle swing; longer intervals pick a
                // fast sound and award the perfect bonus.
                if (deltatime > 0.83f)
                {
                    thoopIndex = Random.Range(0, fastthoops.Length);
                    thoopAudio.clip = fastthoops[thoopIndex];
                    perfect();

                }
                else
                {
                    thoopIndex = Random.Range(0, slowthoops.Length);
                    thoopAudio.clip = slowthoops[thoopIndex];
                }

                Debug.Log(thoopAudio.clip.name);
                thoopAudio.Play();

            }
        }


        private void perfect()
        {
            // The coin sound sits on the speedo box's parent and starts 0.3 s later.
            AudioSource speedoCoin = speedoBox.transform.parent.GetComponent<AudioSource>();

            speedoCoin.PlayDelayed(0.3f);

            Sequence speedoSeq = DOTween.Sequence();
            // The box grows for 0.1 s before coins burst; the callback then hides it, and
            // loadCannon shows it again at scale 0.014 0.6 s after the hit.
            speedoSeq.Append(speedoBox.transform.DOScale(0.03f, 0.1f));
            speedoSeq.AppendCallback(() =>
            {
                addPerfectCoins();
            });

            speedoSeq.Play();

        }

        private void addPerfectCoins()
        {
            // Limits the burst to giftAmmount particles, emitted at that many per second.
            coinParticles.maxParticles = giftAmmount;
            coinParticles.emissionRate = giftAmmount;

            CoinParticleScript coinScript = coinParticles.GetComponent<CoinParticleScript>();

            coinScript.totalParticleCount = giftAmmount;
            coinScript.coinMultiplier = 1;

        
            // Coins start 2 units above the speedo box and 6 units lower on z.
            coinParticles.transform.position = new Vector3(speedoBox.transform.position.x, speedoBox.transform.position.y + 2, speedoBox.transform.position.z - 6);
            speedoParticles.transform.position = speedoBox.transform.position;
            speedoParticles.Play();
            coinScript.startPlayingUncentered();


            speedoBox.SetActive(false);

            StartCoroutine("giveCoins");

        }

        private IEnumerator giveCoins()
        {
            // Coins are granted 1.2 s after the burst under the item id currency_coins, whether or
            // not the particles have finished.
            yield return new WaitForSeconds(1.2f);
            StoreInventory.GiveItem("currency_coins", giftAmmount);
            
        }
    }
}
