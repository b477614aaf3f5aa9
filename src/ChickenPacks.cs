/*
 * Turns a store pack into a purchase flow: unlockPack fills a confirmation popup from the product
 * data, ConfirmBuyProduct either spends in-game feathers and eggs or starts a real-money store
 * purchase, and handlePack credits what the pack grants. Pack amounts are read from the enum name
 * itself, split on underscores, so the name and the credited quantity stay tied. Multiplier state
 * lives in ChickenManager's static counters, which the query helpers read and handlePack
 * increments. Real-money purchases finish through ChickenPayment.action_buy_product_ok, which also
 * calls handlePack.
 */
using UnityEngine;
using BulkyPix.Unity;

public class ChickenPacks : MonoBehaviour
{

	/// <summary>
	/// When the application is not playing it answers true; otherwise it checks whether the chosen
	/// counter (XP when a_XP is true, feathers otherwise) has reached a_threshold.
	/// </summary>
	public static bool hasMult(bool a_XP, int a_threshold)
	{

		if (!Application.isPlaying)
			return true;

		if (a_XP)
			return ChickenManager.MultiplicatorXP >= a_threshold;
		else
			return ChickenManager.MultiplicatorFeather >= a_threshold;
	}


	/// <summary>
	/// True while the counter is 3 or less, so a counter at 3 can still be bought up to 4, and at 4
	/// this returns false.
	/// </summary>
	public static bool canGetMult(bool a_XP)
	{
		if (!Application.isPlaying)
			return true;

		if (a_XP)
			return ChickenManager.MultiplicatorXP <= 3;
		else
			return ChickenManager.MultiplicatorFeather <= 3;
	}

	/// <summary>
	/// Label for the level a purchase would give; for example MultiplicatorXP 2 gives "X3".
	/// </summary>
	public static string getNextMultiplicator(bool a_XP)
	{
		if (a_XP)
			return "X" + (ChickenManager.MultiplicatorXP + 1);
		else
			return "X" + (ChickenManager.MultiplicatorFeather + 1);
	}

	/// =====================
	///	INAPP EVENT METHODS
	/// =====================
	#region INAPP EVENT METHODS

	public static void unlockPack(InAppProductData a_product)
	{
		// Amounts come from the enum name: FEATHER_5000 gives amount 5000, and BUNDLE_250000_750
		// gives 250000 and 750; for XP_FACTOR the parse of "FACTOR" fails and amount stays 0.
		string[] tab = a_product.m_id.ToString().Split('_');
		int amount = 0;

		if(tab.Length > 1)
			int.TryParse(tab[1], out amount);

		int amount2 = 0;
		if(tab.Length > 2)
			int.TryParse(tab[2], out amount2);

		string title = string.Empty, desc = string.Empty;
		PopupBase.PopupConfig newConfigPopup = new PopupBase.PopupConfig();
		switch(a_product.m_id)
		{
		case CHICKEN_PRODUCT_ID.FEATHER_2000:
		case CHICKEN_PRODUCT_ID.FEATHER_5000:
		case CHICKEN_PRODUCT_ID.FEATHER_20000:
			title = UTextManager.GetText("txt__BuyPackFeather");
			desc = UTextManager.GetText("txt__PackDescriptionFeather").Replace("{price}", a_product.GetPriceToShow()).Replace("{amount}", amount.ToString()).Replace("{amount2}", amount2.ToString());
			break;
		case CHICKEN_PRODUCT_ID.EGG_10:
		case CHICKEN_PRODUCT_ID.EGG_25:
		case CHICKEN_PRODUCT_ID.EGG_150:
			title = UTextManager.GetText("txt__BuyPackEgg");
			desc = UTextManager.GetText("txt__PackDescriptionEgg").Replace("{price}", a_product.GetPriceToShow()).Replace("{amount}", amount.ToString()).Replace("{amount2}", amount2.ToString());
			break;
		case CHICKEN_PRODUCT_ID.BUNDLE_250000_750:
			title = UTextManager.GetText("txt__BuyPackBundle");
			desc = UTextManager.GetText("txt__PackDescriptionBundle").Replace("{price}", a_product.GetPriceToShow()).Replace("{amount}", amount.ToString()).Replace("{amount2}", amount2.ToString()).Replace("{amount2}", amount2.ToString());
			break;
		case CHICKEN_PRODUCT_ID.XP_FACTOR:
			title = UTextManager.GetText("txt__BuyPackXPFactor");
			// The multiplier packs show the level to be reached, one above the current counter,
			// instead of a parsed amount.
			desc = UTextManager.GetText("txt__PackDescriptionXpFactor").Replace("{amount}",(ChickenManager.MultiplicatorXP+1).ToString()).Replace("({price})", string.Empty);
			break;
		case CHICKEN_PRODUCT_ID.FEATHER_FACTOR:
			title = UTextManager.GetText("txt__BuyPackFeatherFactor");
			desc = UTextManager.GetText("txt__PackDescriptionFeatherFactor").Replace("{amount}",(ChickenManager.MultiplicatorFeather+1).ToString());
			break;
		case CHICKEN_PRODUCT_ID.SLOT:
			title = UTextManager.GetText("txt__BuyPackSlotFactor");
			desc = UTextManager.GetText("txt__PackDescriptionSlot").Replace("{price}", a_product.GetPriceToShow());
			break;
		}

		string realPrice = a_product.GetPriceToShow();
		newConfigPopup.SetText("mc_txt_titre", title);
		newConfigPopup.SetText("mc_txt_standard", desc);
		newConfigPopup.SetText("mc_txt_prix", realPrice);

		// Each currency icon layer shows only when the product has a nonzero price in that
		// currency, so a real-money product shows neither.
		newConfigPopup.SetLayerVisible("layer_prix_oeuf", a_product.m_eggPrice != 0);
		newConfigPopup.SetLayerVisible("layer_prix_plume", a_product.m_featherPrice != 0);

		// Nothing is bought until the player confirms; a negative answer only closes the popup.
		newConfigPopup.OnAnswer = (bool a_answer) =>
		{
			if (a_answer)
				ConfirmBuyProduct(a_product);
		};

		GUIManager.OpenPopup(GUIConstants.PopupType.ConfirmPrice, false, newConfigPopup);
	}

	private static void ConfirmBuyProduct(InAppProductData _product)
	{
		// A nonzero feather or egg price marks an in-game purchase paid from the player's balance;
		// only when both are zero does it go to the platform store.
		if(_product.m_featherPrice != 0 || _product.m_eggPrice != 0)
		{
			if(ChickenManager.Instance.CanPay(_product.m_featherPrice, _product.m_eggPrice))
			{
				// Payment is taken before the pack is credited, and only after CanPay has passed.
				ChickenManager.Instance.Pay(_product.m_featherPrice, _product.m_eggPrice);
				handlePack(_product.m_id);
				MEMenu.AddPopup(UTextManager.GetText("txt__Congratulation"), UTextManager.GetText("txt__ValidPayment"), MEPopupType.Alert);
			}
			else
			{
				PopupBase.PopupConfig newPopupConfig = new PopupBase.PopupConfig();
				newPopupConfig.SetText("Message", UTextManager.GetText("txt__NotEnoughMoney"));
				newPopupConfig.SetText("Title", UTextManager.GetText("txt__NotEnoughMoneyTitle"));
				// Accepting the shortfall popup sends the player to the store menu.
				newPopupConfig.OnAnswer = (bool obj) =>
				{
					if(obj)
						GUIManager.GotoMenu(GUIConstants.MenuType.AppStore);
				};

				GUIManager.OpenPopup(GUIConstants.PopupType.Alert, false, newPopupConfig);
			}
		}
		else
		{
			// The store outcome arrives later through the callbacks ChickenPayment registered; a
			// false return here means the purchase could not start.
			if(!MEInAppPurchase.purchase(_product.m_product_id))
				MEMenu.AddPopup(UTextManager.GetText("txt__PaymentError"), UTextManager.GetText("txt__PaymentErrorMsg"), MEPopupType.Alert);
		}
	}

	#endregion

	/// ==============
	///	HANDLE PACKS
	/// ==============
	#region HANDLE PACKS
	public static void handlePack(CHICKEN_PRODUCT_ID a_type)
	{
		// Shared by the in-game and store purchase paths; analytics is sent with the current
		// chicken's level before anything is credited.
		ChickenAds.trackBuyPackEventWithFlurry(a_type, ChickenManager.Instance.CurrentChicken.LEVEL);

		string[] tab = a_type.ToString().Split('_');
		string type = tab[0];

		int amount = 0;
		if (tab.Length>1)
			int.TryParse(tab[1], out amount);

		int amount2 = 0;
		if (tab.Length>2)
			int.TryParse(tab[2], out amount2);

		switch(a_type)
		{
		case CHICKEN_PRODUCT_ID.FEATHER_2000:			
		case CHICKEN_PRODUCT_ID.FEATHER_5000:			
		case CHICKEN_PRODUCT_ID.FEATHER_20000:			
			ChickenManager.AddLowMoney(amount);

			break;
		case CHICKEN_PRODUCT_ID.EGG_10:			
		case CHICKEN_PRODUCT_ID.EGG_25:			
		case CHICKEN_PRODUCT_ID.EGG_150:			

			ChickenManager.AddHighMoney(amount);

			break;
		case CHICKEN_PRODUCT_ID.BUNDLE_250000_750:
			ChickenManager.AddLowMoney(amount);
			ChickenManager.AddHighMoney(amount2);
			break;

		// Multipliers rise locally at once and the server is told afterwards; its result and error
		// callbacks are empty, so a failed request leaves the local counter raised.
		case CHICKEN_PRODUCT_ID.XP_FACTOR:
			ChickenManager.MultiplicatorXP++;
			HttpRequests.UnlockXPMultiplicator((string a_result)=>{}, (string a_error)=>{} );
			break;
		case CHICKEN_PRODUCT_ID.FEATHER_FACTOR:
			ChickenManager.MultiplicatorFeather++;
			HttpRequests.UnlockMoneyMultiplicator((string a_result)=>{}, (string a_error)=>{});
			break;

		// A slot pack changes nothing locally; it only sends the request.
		case CHICKEN_PRODUCT_ID.SLOT:
			HttpRequests.AddSlot((string a_result)=>{}, (string a_error)=>{} );
			break;
		}

		// Refreshes the menu so new balances and multiplier labels are shown.
		MenuManager.instance.Refresh();
	}
	#endregion
}
