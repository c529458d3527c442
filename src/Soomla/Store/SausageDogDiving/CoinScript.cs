/*
 * Handles a coin's trigger contacts. When the dog touches it, one coin is added to the store
 * inventory, its parent tweens along a curve to the object tagged Coin while halving in scale, and
 * two pickup sounds play. The on-screen total refreshes when the path ends. Any other contact
 * except another coinPickup hides the mesh and removes the coin.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

namespace Soomla.Store.SausageDogDiving
{
	public class CoinScript : MonoBehaviour
	{
		float startPosY;
		GameObject coin;
		Text coinsLabel;

		int baseCoins;

		private
		bool movingup = true;

		void Awake ()
		{
			coin = GameObject.FindGameObjectWithTag ("Coin");
		}

		void Start ()
		{
		}

		IEnumerator playAudio ()
		{
			yield return new WaitForSeconds (.3f);
			AudioSource[] coinsPickUp = GetComponents<AudioSource> ();

			coinsPickUp [1].Play ();
		}

		void setCoins ()
		{
			baseCoins = StoreInventory.GetItemBalance ("currency_coins");
			coinsLabel = GameObject.FindGameObjectWithTag ("GOCoinsText").GetComponent<Text> ();
			coinsLabel.text = baseCoins.ToString ();
		}

		void OnTriggerEnter (Collider other)
		{
			if (other.gameObject.tag == "Dog") {
				Vector3 coinPos = coin.transform.position;

				// The path starts at the parent, dips 2 left and 5 below the Coin object, then
				// ends on it, keeping the parent's depth.
				Vector3[] thePath = new Vector3[] { transform.parent.position, new Vector3 (coinPos.x - 2, coinPos.y - 5, transform.parent.position.z), new Vector3 (coinPos.x, coinPos.y, transform.parent.position.z) };

				StoreInventory.GiveItem ("currency_coins", 1);

				transform.parent.DOPath (thePath, .3f, PathType.CatmullRom, PathMode.Full3D, 5, Color.red).OnComplete (() => {
					setCoins ();
				});
				transform.parent.DOScale (new Vector3 (transform.localScale.x / 2, transform.localScale.y / 2, transform.localScale.z / 2), .3f);

				// The 0.7 s delay outlasts the 0.3 s tween, so the setCoins callback still runs.
				Destroy (transform.parent.gameObject, .7f);

				AudioSource[] coinsPickUpSounds = GetComponents<AudioSource> ();

				coinsPickUpSounds [0].Play ();
				coinsPickUpSounds [1].PlayDelayed (.3f);
			} else if (other.gameObject.tag != "coinPickup") {
				MeshRenderer coinMesh = transform.GetComponent<MeshRenderer> ();

				coinMesh.enabled = false;
				Destroy (transform.parent.gameObject, .7f);

			}

			if (other.gameObject.tag == "Floor") {
				Destroy (transform.parent.gameObject, .7f);
			}

		}
	}
}
