/*
 * Drives a character-selection screen. When this object's trigger touches a character holder, it
 * lifts the holder's first child into view, shows its localized name and spins it. It then sets
 * the buy button to a play icon if the character is owned, or to a store price if not. Start
 * caches scene objects found by tag, so those objects must exist before it runs. select() either
 * equips an owned pick or starts a purchase, and the store's purchase event, hooked up in Start,
 * turns the button to the play state. selectedObject, currentObjectParent and selectedName carry
 * the current pick between the trigger handler, select() and removeSelectedObject().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;

namespace Soomla.Store.SausageDogDiving {
public class charMenuController : MonoBehaviour {

    /// <summary>
    /// Store item id of the current pick: "char_" plus the picked child's name. select() reads it
    /// for the balance check, the equip calls and the purchase.
    /// </summary>
    private string selectedName;
    /// <summary>
    /// Child of the touched holder that is shown enlarged; null when nothing is picked, which
    /// Update and OnTriggerEnter check before touching it.
    /// </summary>
    private GameObject selectedObject;
    private TextMesh buttonText;
    private SpriteRenderer playIcon;
    private SpriteRenderer noConnIcon;
    private GameObject playButton;
    private GameObject mainGame;
    private Vector3 gameInitialPos;
    private float increaseScaleBy = 0.5f;
    private Canvas charSelectCanvas;
    private TextMesh charName;
    private TextMesh charNameShadow;
    /// <summary>
    /// Holder the pick came from. removeSelectedObject() parents the pick back under it, and
    /// OnTriggerEnter compares against it, so touching the same holder again does nothing.
    /// </summary>
    private GameObject currentObjectParent;
    private Renderer buyButtonMat;
    /// <summary>
    /// Buy button shader colours as found in Start. OnTriggerEnter restores them before each pick,
    /// because a pick with an empty price turns them grey.
    /// </summary>
    private Color buttonInitialColorHigh;
    private Color buttonInitialColorLow;
    private GameObject buyButton;
    private GameObject dogParent;
    /// <summary>
    /// World rotation of the pick taken before its endless spin starts, used to turn it back when
    /// it is returned.
    /// </summary>
    private Vector3 charInitialRot;
    /// <summary>
    /// True until the first pick and whenever the shown price comes back empty; while it is true,
    /// select() shakes the button instead of calling the store.
    /// </summary>
    private bool noConnection = true;
    private AudioSource clickAudio;
    private Vector3 dogParentInitialRot;
    private GameObject shareButton;
    private Vector3 shareButtonInitialPos;
    private GameObject backButton;

    void Awake() {
        noConnIcon = GameObject.FindGameObjectWithTag("noConnIcon").GetComponent<SpriteRenderer>();
    }

	// Use this for initialization
	void Start () {
        // Unsubscribed in OnDestroy, so a purchase event after a scene change doesn't reach this
        // destroyed handler.
        StoreEvents.OnItemPurchased += onItemPurchased;

        GameObject nameObj = GameObject.FindGameObjectWithTag("chName");
        charName = nameObj.GetComponent<TextMesh>();
        charNameShadow = nameObj.transform.GetChild(0).gameObject.GetComponent<TextMesh>();

        shareButton = GameObject.FindGameObjectWithTag("newShareButton");
        Vector3 shareButtonX = Camera.main.ViewportToWorldPoint(new Vector3(0,1,60));
        shareButtonInitialPos = shareButton.transform.position;

        dogParent = GameObject.FindGameObjectWithTag("Dog");
        dogParentInitialRot = dogParent.gameObject.transform.localEulerAngles;

        buttonText = GameObject.FindGameObjectWithTag("buyButtonPrice").GetComponent<TextMesh>();
        playIcon = GameObject.FindGameObjectWithTag("buyButtonPlayIcon").GetComponent<SpriteRenderer>();
        playButton = GameObject.Find("playbutton");

        charSelectCanvas = GameObject.FindGameObjectWithTag("charSelectCanvas").GetComponent<Canvas>();

        buyButton = GameObject.FindGameObjectWithTag("buyButton");
        buyButtonMat = buyButton.GetComponent<Renderer>();
        buttonInitialColorHigh = buyButtonMat.material.GetColor("_ColorHigh");
        buttonInitialColorLow = buyButtonMat.material.GetColor("_ColorLow");

        mainGame = GameObject.FindGameObjectWithTag("MainGame");
        gameInitialPos = mainGame.transform.position;

        clickAudio = GetComponent<AudioSource>();

        // The back button is found as a sibling of the buy button; the share button is later
        // placed relative to it.
        backButton = buyButton.transform.parent.FindChild("backButton").gameObject;
	}
	
    private void resetOldVerts() {
        GameObject dog = GameObject.FindGameObjectWithTag("Dog");
        FireDog dogScript = dog.GetComponent<FireDog>();
        dogScript.resetVerts();
    }

	/// <summary>
	/// Every frame the pick's x is pinned to this object's x, while y, z and scale are left to the
	/// tweens started on selection.
	/// </summary>
	void Update() {
        if (selectedObject != null) {
            selectedObject.transform.position = new Vector3(transform.position.x, selectedObject.transform.position.y, selectedObject.transform.position.z);
        }
	}

    /// <summary>
    /// Store callback for any purchase. It does not compare the bought item with the pick. It swaps
    /// the price text for the play icon, pulses the button and restores full saturation on every
    /// renderer under the dog object, where the pick is parented. It also moves the share button to
    /// the same spot the owned case uses.
    /// </summary>
    public void onItemPurchased(PurchasableVirtualItem item, string str) {
        buttonText.text = string.Empty;
        playIcon.gameObject.SetActive(true);


        buyButton.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.4f, 5);

        Renderer[] rendArray = dogParent.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rendArray)
        {
            Material mat = r.material;
            mat.SetFloat("_Saturation", 1f);
        }

        // Directly under the back button, 1.2 units lower, keeping the share button's own z.
        shareButton.transform.position = new Vector3(backButton.transform.position.x, backButton.transform.position.y - 1.2f, shareButton.transform.position.z);
    }

    /// <summary>
    /// Started by name from OnTriggerEnter. The half-second wait outlasts the 0.2-second lift
    /// tweens before FireDog.startDogAnim runs.
    /// </summary>
    private IEnumerator startDogAnim() {
        yield return new WaitForSeconds(0.5f);
        FireDog dogScript = dogParent.GetComponent<FireDog>();
        dogScript.startDogAnim();
    }

    /// <summary>
    /// A holder other than the current one first has any old pick returned, with a click sound, and
    /// then its first child becomes the new pick. The holder must have at least one child for
    /// GetChild(0).
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (currentObjectParent != other.gameObject) {
            if (selectedObject != null) {
                removeSelectedObject();
                clickAudio.Play();
            }

            currentObjectParent = other.gameObject;
            selectedObject = other.gameObject.transform.GetChild(0).gameObject;

            LanguageManager lm = LanguageManager.Instance;
            // The holder's object name is the localization key; the text and its shadow get the
            // same upper-cased value.
            charName.text = lm.GetTextValue(other.transform.name).ToUpper();
            charNameShadow.text = lm.GetTextValue(other.transform.name).ToUpper();

            // Both text meshes take ScoreManager's current font together with that font's
            // material, because a TextMesh draws its glyphs from the font's own material texture.
            charName.font = ScoreManager.currentFont;
            charNameShadow.font = ScoreManager.currentFont;
            Renderer mainRend = charName.GetComponent<Renderer>();
            Renderer shadowRend = charNameShadow.GetComponent<Renderer>();
            mainRend.sharedMaterial = ScoreManager.currentFont.material;
            shadowRend.sharedMaterial = ScoreManager.currentFont.material;



            // Remove verts from old dog
            GameObject oldDog = GameObject.FindGameObjectWithTag("Dog");
            // Every existing child of the dog object is destroyed before the pick is parented
            // under it. Destroy takes effect at the end of the frame, so the loop over the
            // transform is not disturbed.
            foreach (Transform child in oldDog.transform) {
                Destroy(child.gameObject);
            }

            // The dog's script and physics are frozen so the pick sits still under it.
            // removeSelectedObject later turns isKinematic off, but not gravity or the script.
            FireDog oldDogScript = oldDog.GetComponent<FireDog>();
            oldDogScript.enabled = false;
            Rigidbody oldDogRb = oldDog.GetComponent<Rigidbody>();
            oldDogRb.useGravity = false;
            oldDogRb.isKinematic = true;
            selectedObject.transform.parent = oldDog.transform;

            oldDog.transform.parent = this.transform.parent;

            StartCoroutine("startDogAnim");

            // For example, a child named "beagle" gives the item id "char_beagle", and the market
            // product looked up below is "iap_ch_beagle".
            selectedName = "char_" + selectedObject.transform.name;

            // Over 0.2 s the pick moves 2 units toward the camera side in z and 1 up in y, lines
            // up with this object in x, and doubles in scale.
            selectedObject.transform.DOMoveZ(this.transform.position.z - 2f, 0.2f);
            selectedObject.transform.DOMoveY(this.transform.position.y + 1f, 0.2f);
            selectedObject.transform.DOMoveX(this.transform.position.x, 0.2f);
            selectedObject.transform.DOScale(2f, 0.2f);
            charInitialRot = selectedObject.transform.eulerAngles;
            Sequence rotateSeq = DOTween.Sequence();
            // Each 10-second linear pass adds 360 degrees on local x and y. SetLoops(-1) repeats
            // it until removeSelectedObject kills the "rotateseq" id.
            rotateSeq.Append(selectedObject.transform.DOLocalRotate(
                        new Vector3(360, 360, 0), 
                        10f, 
                        RotateMode.LocalAxisAdd
                        ).SetEase(Ease.Linear)
                );
            rotateSeq.SetId("rotateseq");
            rotateSeq.SetLoops(-1);
            rotateSeq.Play();

            int itemBalance = StoreInventory.GetItemBalance(selectedName);

            // Colours are reset first, so a grey left by an earlier pick without a price does not
            // carry over.
            buyButtonMat.material.SetColor("_ColorHigh", buttonInitialColorHigh);
            buyButtonMat.material.SetColor("_ColorLow", buttonInitialColorLow);

            // Cleared for each pick and set again only when the market price string comes back
            // empty.
            noConnection = false;

            // A positive balance counts as owned: the pick is drawn at full saturation and the
            // button shows only the play icon.
            if (itemBalance > 0) {
                Renderer[] rendArray = selectedObject.GetComponentsInChildren<Renderer>();
                foreach (Renderer r in rendArray)
                {
                    Material mat = r.material;
                    mat.SetFloat("_Saturation", 1f);
                }

                buttonText.text = string.Empty;
                noConnIcon.gameObject.SetActive(false);
                playIcon.gameObject.SetActive(true);
                shareButton.transform.position = new Vector3(backButton.transform.position.x, backButton.transform.position.y - 1.2f, shareButton.transform.position.z);
            }
            else {
                // Not owned: the share button is placed 4 units left of the back button's x and
                // 1.2 units below it.
                shareButton.transform.position = new Vector3(backButton.transform.position.x - 4, backButton.transform.position.y - 1.2f, shareButton.transform.position.z);
                buttonText.text = string.Empty;
                playIcon.gameObject.SetActive(false);
                noConnIcon.gameObject.SetActive(false);

                // The purchase type is cast to PurchaseWithMarket, so the product must exist and
                // be sold through the market.
                PurchasableVirtualItem product = StoreInfo.GetPurchasableItemWithProductId("iap_ch_" + selectedObject.transform.name);
                PurchaseWithMarket marketItem = (PurchaseWithMarket)product.PurchaseType;
                MarketItem market = marketItem.MarketItem;
                string priceAndCurrency = market.MarketPriceAndCurrency;

                // An empty price string is treated as no store connection. The button shows no
                // text, the no-connection icon appears, the button turns grey, and select() will
                // then only shake it.
                if (priceAndCurrency.Length > 0) {
                    buttonText.text = priceAndCurrency;
                }
                else {
                    noConnection = true;
                    noConnIcon.gameObject.SetActive(true);
                    buyButtonMat.material.SetColor("_ColorHigh", Color.grey);
                    buyButtonMat.material.SetColor("_ColorLow", Color.grey);
                }
            }
        }
    }

    /// <summary>
    /// Returns the pick to its holder. It kills the spin, then over 0.2 s tweens the pick to the
    /// holder's origin, scale 1 and the saved rotation, and clears both references. Callers check
    /// selectedObject first, since it is used here without a null check.
    /// </summary>
    void removeSelectedObject() {
        DOTween.Kill("rotateseq", false);

        selectedObject.transform.parent = currentObjectParent.transform;
        selectedObject.transform.DOLocalMove(Vector3.zero, 0.2f);
        selectedObject.transform.DOScale(1f, 0.2f);
        selectedObject.transform.DORotate(charInitialRot, 0.2f);

        selectedObject = null;
        currentObjectParent = null;

        // Only isKinematic is restored on the dog object; gravity and FireDog stay as
        // OnTriggerEnter left them.
        Rigidbody oldDogRb = dogParent.GetComponent<Rigidbody>();
        oldDogRb.isKinematic = false;
    }


    /// <summary>
    /// Returns true for an owned pick: it is unequipped and equipped again, returned to its holder,
    /// and FireDog.lastrand is zeroed. Otherwise it returns false after either shaking the button
    /// (no price) or starting a store purchase, whose result arrives later through onItemPurchased.
    /// </summary>
    public bool select() {
        int itemBalance = StoreInventory.GetItemBalance(selectedName);

        if (itemBalance > 0) {
            StoreInventory.UnEquipVirtualGood(selectedName);
            StoreInventory.EquipVirtualGood(selectedName);

            removeSelectedObject();

            FireDog dogScript = dogParent.GetComponent<FireDog>();
            dogScript.lastrand = 0f;

            return true;
        }
        else {
            if (noConnection) {
                buyButton.transform.DOShakePosition(0.2f, 0.2f, 50, 90, false);
            }
            else {
                StoreInventory.BuyItem(selectedName);
            }
        }

        return false;
    }

    public void exit() {
        // Loads the first scene in the build list.
        Application.LoadLevel (0);
    }

    void OnDestroy() {
        StoreEvents.OnItemPurchased -= onItemPurchased;
    }



}
}
