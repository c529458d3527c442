/*
 * Shows the coin balance in a label, reading it from the store inventory after a 1.3 second delay;
 * spendCoins takes 100 coins from both the cached count and the inventory.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Soomla.Store.SausageDogDiving
{
public class RacingCanvas : MonoBehaviour {
	
	public Text coinsLabel;
	int coinsScore;

	// Use this for initialization
	void Start () 
	{
		coinsLabel.text = "42";
		StartCoroutine("initCoins");
	}

	IEnumerator initCoins() {
		yield return new WaitForSeconds (1.3f);
		coinsScore = StoreInventory.GetItemBalance ("currency_coins");
		coinsLabel.text = coinsScore.ToString ();
	}

	void spendCoins()
	{
		int cost = 100;
		coinsScore = coinsScore - cost;
		StoreInventory.TakeItem ("currency_coins", cost);
		coinsLabel.text = coinsScore.ToString ();
	}
	// Update is called once per frame
	void Update () {

	}
}
}
