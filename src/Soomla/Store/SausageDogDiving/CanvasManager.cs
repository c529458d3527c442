/*
 * Moves the score, high-score and coins labels between their in-round and between-round spots, and
 * keeps the high score. Start reads the stored best, records each label's starting position and
 * then moves the labels away from it. startGame shows the coin balance, slides the score and coins
 * labels back and sends the high-score label to the moveScoresHere height. finishGame saves and
 * reports a new best and returns the high-score label to its Start spot.
 */
using UnityEngine; 
using DG.Tweening;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.SocialPlatforms;
using Soomla;
using SmartLocalization;

namespace Soomla.Store.SausageDogDiving {
	public class CanvasManager : MonoBehaviour
	{
		
		public  Text coinsLabel; 
		Text scoreLabel;

		Text coinsBg;
		Text scoreBg;

		Text highScoreLabel;
		Text highScoreBg;
		CanvasGroup gameOverCanvas;
		Canvas goCanvas;

		
		

		private int coinsScore;
		private int coinTicker=0;

		Vector3 highScoreInitialPos;
		Vector3 scoreInitialPos;

		Vector3 moveScoresHere;

		Vector3 coinsLabelInitialPos;

		coinPosScript coinScript;

		CanvasGroup highScoreCG;
		void Start(){
			gameOverCanvas = GetComponent<CanvasGroup>();
			goCanvas = GetComponent<Canvas>();
			DOTween.Init();
			
			// PlayerPrefs.GetInt returns 0 when the key was never saved, so a first launch starts
			// with a high score of 0.
			ScoreManager.highscore  = PlayerPrefs.GetInt("highScore");
			highScoreLabel = GameObject.FindGameObjectWithTag("GOHighScore").GetComponent<Text>();
			
			highScoreLabel.text = ScoreManager.highscore.ToString();
			
			moveScoresHere = GameObject.FindGameObjectWithTag("moveScoresHere").GetComponent<RectTransform>().position;



			highScoreInitialPos = highScoreLabel.transform.position;

			scoreLabel  = GameObject.FindGameObjectWithTag("GOScore").GetComponent<Text>();
			scoreInitialPos = scoreLabel.rectTransform.position;
		
			// This lowered y is read back below only to place the high-score label 100 above it.
			// The score label itself then moves to the moveScoresHere height.
			scoreLabel.transform.position = new Vector3(scoreLabel.transform.position.x, scoreLabel.transform.position.y-10f, scoreLabel.transform.position.z);

			
			
			Vector3 scoreLabelPos = scoreLabel.rectTransform.position;
			Vector3 highScoreLabelPos = highScoreLabel.rectTransform.position;
			
			highScoreLabel.transform.position = new Vector3(highScoreLabelPos.x, scoreLabelPos.y + 100f, highScoreLabelPos.z);
			
			scoreLabel.rectTransform.position = new Vector3(scoreLabelPos.x, moveScoresHere.y, scoreLabelPos.z);
			
			highScoreCG = GameObject.FindGameObjectWithTag("GOHighScore").GetComponent<CanvasGroup>();
			
			coinsLabelInitialPos = coinsLabel.transform.position;
			// The coins label starts 100 above the spot that startGame slides it back to.
			coinsLabel.transform.position = new Vector3(coinsLabel.transform.position.x,coinsLabel.transform.position.y+100f,coinsLabel.transform.position.z);

			
			coinScript = GameObject.FindGameObjectWithTag("Coin").GetComponent<coinPosScript>() ;
			
		}
		
		
		
		public void startGame(){


			//set the coins label text
			coinsScore = StoreInventory.GetItemBalance ("currency_coins");
			coinsLabel.text = coinsScore.ToString();
			
			
			
			highScoreLabel.rectTransform.DOMove(new Vector3 (highScoreInitialPos.x,moveScoresHere.y,highScoreInitialPos.z),
			                                    0.3f);
			
			scoreLabel.rectTransform.DOMove(new Vector3 (scoreInitialPos.x,scoreInitialPos.y,scoreInitialPos.z),
			                                0.3f);
			
			coinsLabel.transform.DOMove(new Vector3 (coinsLabelInitialPos.x,coinsLabelInitialPos.y,coinsLabelInitialPos.z),
			                            0.3f);
			
			coinScript.resetPos();
			
		}



		public void finishGame(){
			
			// Only a strictly higher score is saved; a tie keeps the stored value. The new best
			// goes to the leaderboard only when the local user is signed in, and no callback is
			// given.
			if(ScoreManager.score > ScoreManager.highscore){
				
				ScoreManager.highscore = ScoreManager.score; 
				PlayerPrefs.SetInt("highScore", ScoreManager.highscore);

				
				long realHighscore = ScoreManager.highscore;
				if (Social.localUser.authenticated) {
					Social.ReportScore(realHighscore,
					                   "YOUR_LEADERBOARD_ID",
					                   null);
				}
				
			}
			
			highScoreLabel.text = ScoreManager.highscore.ToString();
			
			// Slides back to the position recorded in Start.
			highScoreLabel.rectTransform.DOMove(highScoreInitialPos, 
			                                    0.3f);
			
			
		}
		
		
	}
}
