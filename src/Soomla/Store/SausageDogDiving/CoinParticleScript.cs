/*
 * Flies a burst of coin particles to the object tagged Coin and counts the coin label up as each
 * one arrives. startPlaying or startPlayingUncentered restarts emission, reads the coin balance
 * and, one second later, calls activate. activate turns totalParticleCount into the label's target
 * and lets Update steer the live particles each frame. setCoins later sets the label straight to
 * the store balance.
 */
using UnityEngine; 
using System.Collections; 
using UnityEngine.UI;
using DG.Tweening;
namespace Soomla.Store.SausageDogDiving {
	public class CoinParticleScript : MonoBehaviour
	{
		
		
		
		ParticleSystem.Particle[] emittedParticles;
		public float affectDistance;
		public GameObject particlePoint ;
		public bool isActive;
		
		private ParticleSystem parts;
		private float sqrDist;
		private Transform thisTransform;
		/// <summary>
		/// Upper index for steering in Update. It grows by one per frame and drops with each
		/// arrival, so particles join the flight one at a time.
		/// </summary>
		public int particleCount = 0;

		/// <summary>
		/// Set by callers to the number of coins to add. activate adds the base balance to it, so
		/// after that it holds the final count to show.
		/// </summary>
		public int totalParticleCount = 0;
		
		Vector3 coinsPoint ;
		
		GameObject coin;
		Text coinsLabel; 
		
		private int baseCoins;
		

		/// <summary>
		/// Amount the label rises for each arriving particle.
		/// </summary>
		public int coinMultiplier;

		AudioSource coinsPickUp;
		// Use this for initialization
		void Start()
		{

			parts    = GetComponent<ParticleSystem>();
			sqrDist  = affectDistance * affectDistance;
			isActive = false;
			
			coin = GameObject.FindGameObjectWithTag("Coin");
			coinsLabel = GameObject.FindGameObjectWithTag("GOCoinsText").GetComponent<Text>();
			
			coinsPickUp = GetComponent<AudioSource>();
			StartCoroutine("initCoins");
			
			
		}
		IEnumerator initCoins(){

			yield return new WaitForSeconds(2f);
			baseCoins = StoreInventory.GetItemBalance("currency_coins");
		}
		
		
		
		public void startPlaying(){
		
			// Centres the emitter horizontally, 30% up the main camera's view and 60 units in
			// front of it.
			Vector3 tempPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f,
			                                                     0.3f, 
			                                                     60
			                                                     )
			                                        );
			
			transform.position = tempPos;
			
			startPlayingUncentered();
		}
		
		
		public void stopPlaying(){
			parts.Stop(); 
			parts.Clear();
			
			isActive = false; 
			
			emittedParticles = new ParticleSystem.Particle[parts.particleCount];
			parts.GetParticles(emittedParticles); 
			
			if (particleCount < emittedParticles.GetUpperBound(0))
				particleCount += 1;
			
			for (int i=0; i <= particleCount && i < emittedParticles.Length; i++){
				
				emittedParticles[i].size =0 ;
				emittedParticles[i].lifetime = 0;
				
			}
			
			
		}
		
		
		public void startPlayingUncentered(){
			
			
			particleCount = 0;
			
			
			isActive = false;
			parts.Stop(); 
			parts.Play();
			
			// The balance read here is the count the label starts from. CancelInvoke limits
			// repeated starts to a single pending activate.
			baseCoins = StoreInventory.GetItemBalance("currency_coins");
			CancelInvoke("activate");
			Invoke("activate", 1);
			
		}
		
		
		void activate(){ 
			// For example, a balance of 100 with 20 particles sets the target to 120.
			totalParticleCount += baseCoins;
			isActive = true;
			StartCoroutine("setCoins");
			} 
		
		IEnumerator setCoins(){
			// Ten seconds after activation the label shows the store balance, whatever count the
			// particles reached.
			yield return new WaitForSeconds(10);
			
			
			
			baseCoins = StoreInventory.GetItemBalance("currency_coins");
			
			coinsLabel.text = baseCoins.ToString();			
			
		} 

		void Update()
		{
			
			if( isActive )
			{
				
				coinsPoint = coin.transform.position;	 
				
				// This is needed because in SetParticles everything is done in world space
				
				parts.gravityModifier = 0.0f;
				parts.Stop(); 
				// Get all live particles
				emittedParticles = new ParticleSystem.Particle[parts.particleCount];
				parts.GetParticles(emittedParticles); 
				
				// The bound moves one index further each frame until the last index, so one more
				// particle is pulled in each frame.
				if (particleCount < emittedParticles.GetUpperBound(0))
					particleCount += 1;
				
				for (int i=0; i <= particleCount && i < emittedParticles.Length; i++){
					emittedParticles[i].velocity = Vector3.zero;
					// Each frame a particle covers deltaTime×10 of its remaining distance, about a
					// sixth at 60 frames per second, so it slows as it nears the coin.
					emittedParticles[i].position = Vector3.Lerp(emittedParticles[i].position,
					                                            coinsPoint,
					                                            Time.deltaTime * 10);
					
					
					// This holds the straight distance, not its square.
					float tempSqrDist = Vector3.Distance(emittedParticles[i].position, 
					                                     coinsPoint);
					
					
					
					
					// Within 0.01 of the coin a particle is removed by zeroing its size and
					// lifetime. The label climbs by coinMultiplier until it reaches
					// totalParticleCount, and after that it just shows that target.
					if( tempSqrDist < 0.01f)
					{
						
						
						emittedParticles[i].size  = 0;
						emittedParticles[i].lifetime= 0;
						
						particleCount--;
						
						
						if(baseCoins < totalParticleCount){
							
							baseCoins += coinMultiplier;
							coinsLabel.text = baseCoins.ToString();
							
							
							
						}else if (baseCoins >= totalParticleCount){
							
							
							coinsLabel.text = totalParticleCount.ToString();					}
						
						// The punch starts only when no tween is running on the coin, so quick
						// arrivals do not stack punches.
						if(!DOTween.IsTweening(coin.transform)){
							coin.transform.DOPunchScale(
									new Vector3(0.1f,0.1f,0.1f),0.1f, 
									10,
									1)
							;
						}
					
						coinsPickUp.Stop();
						coinsPickUp.Play();
					}
					
					
					// A particle shrinks to a tenth of its distance once a quarter of that
					// distance is below its size; at distance 2, a size above 0.5 becomes 0.2.
					if(tempSqrDist/4 < emittedParticles[i].size){
						emittedParticles[i].size = tempSqrDist/10;
					}
					
				}
				
				
				parts.SetParticles(emittedParticles, emittedParticles.Length);
			}else{
				// While idle, slight gravity pulls the emitted coins down.
				parts.gravityModifier = 0.02f;
				
				
			}
		}
	}
}
