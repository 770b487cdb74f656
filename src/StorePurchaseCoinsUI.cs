/*
 * Drives the coin-pack purchase popup. Start subscribes to store events and requests a market
 * refresh, which fills the five price labels when it finishes. Show activates the veil and slides
 * the popup in, then reveals the content and back button. PurchaseOption buys the matching
 * coins_pack item after a short delay. The purchase handler credits coins, saves, raises events
 * and slides the popup out, and Cancel also slides it out.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using UnityEngine.UI;
using Soomla.Store;
using System.Collections.Generic;

public class StorePurchaseCoinsUI : MonoBehaviour
{
	public Transform Veil;

	public Transform BackBtn;

	public Transform Popup;

	public Transform Content;

	public Text TextCostOption1;
	
	public Text TextCostOption2;
	
	public Text TextCostOption3;
	
	public Text TextCostOption4;
	
	public Text TextCostOption5;


	void Start()
	{

		// Handlers are attached before the refresh is requested, so its result event has a
		// listener; OnDisable detaches them.
		StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
		StoreEvents.OnMarketPurchase += HandleMarketPurchase;
		SoomlaStore.RefreshMarketItemsDetails();



	}

	public void Cancel()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
		// Closing is deferred 0.2 seconds, after the click sound has been played.
		Invoke("CancelDelayed", 0.2f);
	}

	void CancelDelayed()
	{
		AnimateOut();
	}

	public void Show()
	{
		Veil.gameObject.SetActive(true);
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_popup, 1.0f);
		AnimateIn();
	}

	void AnimateIn()
	{
		// The popup starts 1300 units to the left and tweens to the origin in 0.5 seconds; content
		// and back button stay hidden until ShowContent runs on completion.
		Popup.position = new Vector3(-1300f, 0f, 0f);
		HOTween.To(Popup, 0.5f, new TweenParms().Prop("position", Vector3.zero).OnComplete(ShowContent));
	}


	void OnEnable()
	{
		// While this component is enabled, winning offerwall coins closes the popup through
		// Cancel, including its click sound.
		EventManager.StartListening("CoinsWonOfferwall", HandleCoinsWonOfferwallWon);
	}
	
	void OnDisable()
	{
		
		EventManager.StopListening("CoinsWonOfferwall", HandleCoinsWonOfferwallWon);
		StoreEvents.OnMarketItemsRefreshFinished -= OnMarketItemsRefreshFinished;
		StoreEvents.OnMarketPurchase -= HandleMarketPurchase;
		
	}

	void HandleCoinsWonOfferwallWon (GameEventArg evt)
	{
		Cancel();
	}


	void ShowContent()
	{
		Content.gameObject.SetActive(true);
		BackBtn.gameObject.SetActive(true);


	}

	void AnimateOut()
	{
		// Slides 1300 units to the right; HidePopup then hides the veil, content and back button,
		// and the next AnimateIn resets the position.
		HOTween.To(Popup, 0.5f, new TweenParms().Prop("position", new Vector3(1300f, 0f, 0f)).OnComplete(HidePopup));
	}

	void HidePopup()
	{
		Veil.gameObject.SetActive(false);
		Content.gameObject.SetActive(false);
		BackBtn.gameObject.SetActive(false);


	}






	public void PurchaseOption(int option)
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
		StartCoroutine(PurchaseOptionDelayed(option, 0.2f));
	}
	
	IEnumerator PurchaseOptionDelayed(int option, float delayTime)
	{
	
		yield return new WaitForSeconds(delayTime);
		
		
		// Options outside 1 to 5 match no case, so nothing is bought.
		switch(option)
		{
			
		case 1:		
			SoomlaStore.BuyMarketItem("coins_pack_1", "coins_pack_1");
			break;
			
		case 2:		
			SoomlaStore.BuyMarketItem("coins_pack_2", "coins_pack_2");
			break;

		case 3:		
			SoomlaStore.BuyMarketItem("coins_pack_3", "coins_pack_3");
			break;

		case 4:		
			SoomlaStore.BuyMarketItem("coins_pack_4", "coins_pack_4");
			break;

		case 5:		
			SoomlaStore.BuyMarketItem("coins_pack_5", "coins_pack_5");
			break;

			
		}
		
	}





	
	void HandleMarketPurchase (PurchasableVirtualItem item, string arg2, Dictionary<string, string> arg3)
	{
		
		// Purchases of any other item are ignored by this handler.
		if(item.ItemId == "coins_pack_1" || item.ItemId == "coins_pack_2" || item.ItemId == "coins_pack_3" || item.ItemId == "coins_pack_4" || item.ItemId == "coins_pack_5")
		{
			// Example: coins_pack_3 gives 2500, which is added to both the spendable balance and
			// the lifetime purchased total.
			int amount = 0;
			switch(item.ItemId)
			{
				
			case "coins_pack_1":		
				amount = 250;
				break;
				
			case "coins_pack_2":		
				amount = 1000;
				break;
				
			case "coins_pack_3":		
				amount = 2500;
				break;
				
			case "coins_pack_4":		
				amount = 6000;
				break;
				
			case "coins_pack_5":		
				amount = 15000;
				break;

			}
			
			
			PDSaveManager.Coins+= amount;
			PDSaveManager.totalCoinsPurchased += amount;
			EventManager.TriggerEvent("PDCoinReceived", new PDGameCoinEvent(){amount = amount, source = "PURCHASE"});
			// Saved before the popup closes and the tracking calls run, so the credited coins are
			// stored first.
			PDSaveManager.SaveData();
			
			// StoreUINew listens for this event to refresh its coin label.
			EventManager.TriggerEvent("CoinsPurchased", new GameEventArg());
			
			AnimateOut();
			
			TapjoyUnity.Tapjoy.TrackEvent(	"purchase","coin pack purchased" ,item.ItemId, null,
			                             	"total coins purchased",PDSaveManager.totalCoinsPurchased,null,0, null, 0);
			
			Tenjin.getInstance("TENJIN_API_KEY").SendEvent("Coin Pack Purchased", item.ItemId);
		}
	}
	
	void OnMarketItemsRefreshFinished (List<MarketItem> marketItemsList)
	{
		if(marketItemsList != null)
		{
			foreach (MarketItem item in marketItemsList) 
			{
				// Labels are matched by product id; a pack missing from the list keeps its current
				// text.
				switch(item.ProductId)
				{
					case "coins_pack_1":
						TextCostOption1.text = item.MarketPriceAndCurrency;
					break;
					
					case "coins_pack_2":
						TextCostOption2.text = item.MarketPriceAndCurrency;
					break;
					
					case "coins_pack_3":
						TextCostOption3.text = item.MarketPriceAndCurrency;
					break;
					
					case "coins_pack_4":
						TextCostOption4.text = item.MarketPriceAndCurrency;
					break;
					
					case "coins_pack_5":
						TextCostOption5.text = item.MarketPriceAndCurrency;
					break;
				}
				
			}
		}
	}
	

	public void FreeCoins()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
		Invoke("FreeCoinsDelayed", 0.2f);
	}
	
	void FreeCoinsDelayed()
	{
		AdsController.Instance.ShowTapjoyOfferwall();
	}
	
}
