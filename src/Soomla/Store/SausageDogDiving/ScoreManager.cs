/*
 * Holds game-wide state in static fields that any script reads or writes without a reference, such
 * as score, round flags and the character count RacingScript sets; Awake resets score and
 * GifLabelFontSize.
 */
using UnityEngine;

using System.Collections.Generic;

namespace Soomla.Store.SausageDogDiving
{
public class ScoreManager : MonoBehaviour {

	public static List<MarketItem> marketItems;

	public static int score;
	public static int highscore;
	
	public static bool gameOver = true;
	public static int GifLabelFontSize;
	public static bool isFirstRound = true;
	public static bool scored;
	public static bool tutorialActive = true;
	public static int isEveryPlayEnabled;

	public static int charCount;
	public static int unlockedCharCount;

    public static Font currentFont = null;
	void Awake ()
	{
		score = 0;
		GifLabelFontSize = 3;
	}

}
}
