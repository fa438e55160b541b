/*
 * A collectible gem that can only be picked up a capped number of times over the whole game. The
 * collected count is static: it is read once from DB and shared by every gem instance. Each pickup
 * saves that count, raises a second stored total and broadcasts a message. On that message every
 * listening gem hides itself once the cap is reached.
 */
using UnityEngine;

public class ItemKamiGem : MonoBehaviour {
	static bool loadedFromDB;
	
	static int collectedCount = 0;

	public AudioClip _sfx_pickup_kamigem;
	
	void Start()
	{
		if(!loadedFromDB)
		{
			collectedCount = DB.getIntForKey("KEY_NO_OF_KAMIGEM_COLLECTED");
			loadedFromDB = true;	
		}

		Messenger.AddListener("PlayerMessage.KAMI_GEM_COLLECTED", UpdateVisibility);
		
		UpdateVisibility();
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("PlayerMessage.KAMI_GEM_COLLECTED", UpdateVisibility);
	}
	
	public void UpdateVisibility()
	{
		if(collectedCount >= GameConstants.KAMI_GEM_MAX_COLLECT_COUNT)
		{
			// deactivate the gem
			if(this.gameObject != null)
			{
				this.gameObject.SetActive(false);
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player" && collectedCount < GameConstants.KAMI_GEM_MAX_COLLECT_COUNT)
		{
			collectedCount++;
			
			DB.setIntForKey(collectedCount, "KEY_NO_OF_KAMIGEM_COLLECTED");
			
			int gemcount = DB.getIntForKey("KEY_NO_OF_KAMIGEM") + 1;
			
			DB.setIntForKey(gemcount, "KEY_NO_OF_KAMIGEM");
			
			// Only other gems get the broadcast; this one deactivates itself below.
			Messenger.RemoveListener("PlayerMessage.KAMI_GEM_COLLECTED", UpdateVisibility);
			
			Messenger.Broadcast("PlayerMessage.KAMI_GEM_COLLECTED");

			SoundManager.Instance.PlaySound(_sfx_pickup_kamigem);
			GameObject player = other.transform.parent.gameObject;
			if(player != null)
			{
				Player playerScript = player.GetComponent<Player>();
				playerScript.SetItemPickedUp("kami_gem", this.transform.position);
			}
			this.gameObject.SetActive(false);
			
			if(gameObject.name == "KamiGem_Tutorial")
			{
				Messenger.Broadcast<string>("TUTORIAL_COIN","KamigemTutorial");
			}
		}
	}
}
