/*
 * Shows the in-app store as pages of six pack buttons over the product list in
 * MEInAppPurchase.Instance.m_iosIds. For each slot, ShowPacks splits the product name on
 * underscores into a kind, a number token and a suffix, and picks icon, label and price layers.
 * SetVisualBtn applies those layers and stores the product on the button. A click passes that
 * product to ChickenPacks.unlockPack, while OnCheckBuy returns false for XP and feather multiplier
 * packs once their multiplier reaches 3. The arrow buttons move the page start by six and redraw,
 * and Refresh redraws as well.
 */
using System.Collections.Generic;
using UnityEngine;
using BulkyPix.Unity;

//-------------------------------------------------------------------------
// Class for Buy money interface
//-------------------------------------------------------------------------
public class MenuBuyMoney : MenuBase
{
    // Buy money btn
    private const string BTN_GRATOS = "btn_gratos";
    private const string BASE_BTN_EGG = "btn_achat_more_oeuf";
    /// <summary>
    /// Page size; the slots come from the buttons named btn_achat_more_oeuf01 to 06.
    /// </summary>
    private const int BTN_BUY_COUNT = 6;

    /// <summary>
    /// Suffixes of per-ability layers; SetVisualBtn hides each one unless its full name is in the
    /// list, and ShowPacks adds none of them.
    /// </summary>
    private static readonly int[] CAPACITES_TO_BUY = new int[] { 18, 19, 20 };

    // pack layers
    private const string LAYER_BTN_XP = "layer_xp";
    private const string LAYER_BTN_CHINA = "layer_icone_equip_chinois";
    private const string LAYER_BTN_FIREMAN = "layer_icone_equip_pompier"; 
    private const string LAYER_BTN_IMMORTAL = "layer_badge_immortalite";
    private const string LAYER_BTN_FEATHER = "layer_plume";
    private const string LAYER_BTN_EGG = "layer_oeuf";
    private const string LAYER_BTN_SLOT = "layer_more_slot";
    private const string LAYER_CAPACITES_BASE =  "layer_capacites";
    private const string LAYER_PRICE_EGGS = "layer_prix_oeuf";
    private const string LAYER_PRICE_FEATHERS = "layer_prix_plume";
    private const string LAYER_ETIQUETTE = "layer_etiquette";
    private const string LAYER_ACHAT_PLUME = "layer_btn_achat_plumes";
    private const string LAYER_ACHAT_ARGENT = "layer_btn_achat_argent";
    private const string LAYER_BTN_ACHAT_OEUFS = "layer_btn_achat_oeufs";
    private const string MC_TXT_DESC = "mc_txt_description";
    private const string MC_TXT_PRICE = "mc_txt_nbre_more_achat_oeuf";
    private const string LAYER_VALID = "laver_tic_valid";
    private const string MC_WIN = "mc_win";

    private const string GREEN_ARROW_1 = "btn_fleche_monnaie01";
    private const string GREEN_ARROW_2 = "btn_fleche_monnaie02";
    /// <summary>
    /// Every layer SetVisualBtn controls; each is shown only if ShowPacks asked for it.
    /// </summary>
    private static readonly string[] BTN_LAYERS = new string[13]
    {
        LAYER_BTN_XP,
        LAYER_BTN_CHINA,
        LAYER_BTN_FIREMAN,
        LAYER_BTN_IMMORTAL,
        LAYER_BTN_FEATHER,
        LAYER_BTN_EGG,
        LAYER_BTN_SLOT,
        LAYER_PRICE_EGGS,
        LAYER_PRICE_FEATHERS,
        LAYER_ETIQUETTE,
        LAYER_ACHAT_PLUME,
        LAYER_ACHAT_ARGENT,
        LAYER_BTN_ACHAT_OEUFS
    };

    private GUIButton[] m_btnList;
    private GUIButton m_leftArrow;
    private GUIButton m_rightArrow;
    private List<InAppProductData> m_products;
    /// <summary>
    /// Position in the product list of the pack in the first slot.
    /// </summary>
    private int m_indexProduct = 0;

    //constructor
    public MenuBuyMoney() : base(GUIConstants.MenuType.AppStore, "chicken_interface/CLIP_mc_selection_monnaie_prefab") { }

    // Overriden method to initialize this window
    public override void SetParams(params object[] _parameters) { }

    // inits clips
    protected override void InitInterface()
    {
        // A fresh slot array each time the interface is built, filled by InitButton.
        m_btnList = new GUIButton[BTN_BUY_COUNT];
        m_indexProduct = 0;
    }

    // inits buttons
    protected override void InitButton(GUIButton _button)
    {
        // calls base
        base.InitButton(_button);
        // The slot comes from the last two characters of the name, so buttons with this prefix
        // must end in two digits: btn_achat_more_oeuf03 fills slot 2. Numbers from 07 up are
        // ignored.
        if (_button.buttonName.StartsWith(BASE_BTN_EGG) == true)
        {
            string numbers = _button.buttonName.Substring(_button.buttonName.Length - 2);
            int index = int.Parse(numbers) - 1;

            if(index < m_btnList.Length)
            {
                _button.SetCallBack(OnBtnBuy, OnCheckBuy);
                m_btnList[index] = _button;
            }
        }
        else if(_button.buttonName == BTN_GRATOS)
        {
            _button.SetCallBack(OnGratos);
        }
        else if(_button.buttonName == GREEN_ARROW_1)
        {
            _button.SetCallBack(OnGreenArrow);
            m_leftArrow = _button;
        }
        else if (_button.buttonName == GREEN_ARROW_2)
        {
            _button.SetCallBack(OnGreenArrow);
            m_rightArrow = _button;
        }
    }

    protected override void EndInitInterface()
    {
        base.EndInitInterface();
        // The arrows carry the page step, minus six for left and plus six for right, which
        // OnGreenArrow adds to the page start.
        m_leftArrow.SetParam(-m_btnList.Length);
        m_rightArrow.SetParam(m_btnList.Length);
        ShowPacks();
    }

    private void ShowPacks()
    {
        InAppProductData product;
        string productName;
        string numberToken;
        string numberType;
        int idPack = 0;

        // Product count; slots past the end of the list are hidden.
        idPack = MEInAppPurchase.Instance.m_iosIds.Count;

		List<InAppProductData> productList = MEInAppPurchase.Instance.m_iosIds;
		int index = 0;
        foreach (GUIButton btn in m_btnList)
        {
            if(index + m_indexProduct < idPack)
            {
                product = productList[index + m_indexProduct];
                btn.Visible = true;

                // find the right button
                {
                    // Example: a name A_B_C gives kind A, number token B and suffix C; missing
                    // tokens become empty strings.
                    string[] tokens = product.m_name.Split('_');
                    productName = tokens[0];
                    numberToken = tokens.Length > 1 ? tokens[1] : string.Empty;
                    numberType = tokens.Length > 2 ? tokens[2] : string.Empty;

                    string text = numberToken;
                    // For multiplier packs the label shows the next multiplier, capped at 3: a
                    // current value of 1 shows x2, and 2 or more shows x3.
                    if (text == "FACTOR" && productName == "XP")
                    {
                        text = UTextManager.GetText("txt__PackNameFactor");
                        int factor = Mathf.Min(ChickenManager.MultiplicatorXP + 1, 3);
                        text = text + " x" + factor;
                    }
                    else if (text == "FACTOR" && productName == "FEATHER")
                    {
                        text = UTextManager.GetText("txt__PackNameFactor");
                        int factor = Mathf.Min(ChickenManager.MultiplicatorFeather + 1, 3);
                        text = text + " x" + factor;
                    }

                    List<string> visibleElements = new List<string>();
                    // The kind picks the icon layer and, for some kinds, replaces the label;
                    // bundles append the suffix, giving "B C". Unknown kinds are logged and keep
                    // only the label and price layers.
                    switch (productName)
                    {
                        case "SLOT":
                            visibleElements.Add(LAYER_BTN_SLOT);
							text = "SLOT";
                            break;

                        case "FEATHER":
                            visibleElements.Add(LAYER_BTN_FEATHER);
                            break;

                        case "EGG":
                            visibleElements.Add(LAYER_BTN_EGG);
                            break;

                        case "BUNDLE":
                            visibleElements.Add(LAYER_BTN_FEATHER);
                            visibleElements.Add(LAYER_BTN_EGG);
                            text = text + " " + numberType;
                            break;

                        case "ABILITY":
                            visibleElements.Add(LAYER_BTN_IMMORTAL);
                            text = UTextManager.GetText("txt__immortel");
                            break;

                        case "XP":
                            visibleElements.Add(LAYER_BTN_XP);
                            break;

                        case "STARTER":
                            visibleElements.Add(LAYER_BTN_FIREMAN);
                            text = UTextManager.GetText("txt__PackNameStarter");
                            break;

                        case "CHINESE":
                            visibleElements.Add(LAYER_BTN_CHINA);
                            text = UTextManager.GetText("txt__PackNameChinese");
                            break;

                        default:
                            Debug.LogError("Product name unknown : " + productName);
                            break;
                    }


                    visibleElements.Add(LAYER_ETIQUETTE);
                    // Price layers follow a priority: a feather price wins over an egg price, and
                    // a pack with neither shows the real-money button.
                    if (product.m_featherPrice != 0)
                    {
                        visibleElements.Add(LAYER_PRICE_FEATHERS);
                        visibleElements.Add(LAYER_ACHAT_PLUME);
                    }
                    else if (product.m_eggPrice != 0)
                    {
                        visibleElements.Add(LAYER_PRICE_EGGS);
                        visibleElements.Add(LAYER_BTN_ACHAT_OEUFS);
                    }
                    else
                    {
                        visibleElements.Add(LAYER_ACHAT_ARGENT);
                    }
                    SetVisualBtn(btn, product, visibleElements, text);
                }
            }
            else
            {
                btn.Visible = false;
            }
            ++index;
        }

		// The left arrow is hidden on the first page.
		if (m_indexProduct == 0)
			m_leftArrow.Visible = false;
		else
			m_leftArrow.Visible = true;

		// The right arrow is hidden once the page reaches the last six products. Example with 14
		// products: starts 0 and 6 keep it, and 12 hides it since 12 >= 8.
		if (m_indexProduct >= idPack - m_btnList.Length)
			m_rightArrow.Visible = false;
		else
			m_rightArrow.Visible = true;
	}

    private void SetVisualBtn(GUIButton _btn, InAppProductData _product, List<string> _layerToShow, string _textToShow)
    {
        UMovieClip mc = _btn.GetMovieClip();

        // show only specifics layers
        foreach (string layer in BTN_LAYERS)
        {
            UMovieClipLayer layerObject = mc.GetLayer(layer);
            if (layerObject != null)
            {
                // Layers missing from a clip are skipped.
                layerObject.Visible = _layerToShow.Contains(layer);
            }
        }

        foreach (int number in CAPACITES_TO_BUY)
        {
            string name = LAYER_CAPACITES_BASE + number.ToString();
            UMovieClipLayer layerObject = mc.GetLayer(name);
            if(layerObject != null)
            {
                layerObject.Visible = _layerToShow.Contains(name);
            }
        }

        // The price text comes from the product, and the description is the label built in
        // ShowPacks.
        Utils.SetClipText(mc, MC_TXT_PRICE, _product.GetPriceToShow());
        Utils.SetClipText(mc, MC_TXT_DESC, _textToShow);

        UMovieClipLayer validLayer = mc.GetLayer(LAYER_VALID);
        if(validLayer != null)
        {
            // The tick marks multiplier packs already at their cap of 3, the same limit OnCheckBuy
            // applies.
            if (_product.m_id == CHICKEN_PRODUCT_ID.XP_FACTOR)
            {
                validLayer.Visible = ChickenManager.MultiplicatorXP >= 3;
            }
            else if (_product.m_id == CHICKEN_PRODUCT_ID.FEATHER_FACTOR)
            {
                validLayer.Visible = ChickenManager.MultiplicatorFeather >= 3;
            }
            else
            {
                validLayer.Visible = false;
            }
        }
        

        // OnBtnBuy and OnCheckBuy read the product back from here.
        _btn.SetParam(_product);
    }

    bool OnGratos(GUIButton _btn)
    {
        GUIManager.GotoMenu(GUIConstants.MenuType.Bonus);
        return true;
    }

    bool OnBtnBuy(GUIButton _btn)
	{
		InAppProductData product = _btn.GetParam() as InAppProductData;
		//call in app class to get balance service
		ChickenPacks.unlockPack(product);
		return true;
	}

    bool OnCheckBuy(GUIButton _btn)
    {
        InAppProductData product = _btn.GetParam() as InAppProductData;
        // Returns false only for a multiplier pack at 3 or above; every other product returns
        // true.
        if (product.m_id == CHICKEN_PRODUCT_ID.FEATHER_FACTOR)
        {
            return ChickenManager.MultiplicatorFeather < 3;
        }
        else if(product.m_id == CHICKEN_PRODUCT_ID.XP_FACTOR)
        {
            return ChickenManager.MultiplicatorXP < 3;
        }
        return true;
    }

    bool OnGreenArrow(GUIButton btn)
	{
		m_indexProduct += (int)btn.GetParam();
        // The page start is clamped between 0 and the number of CHICKEN_PRODUCT_ID values, not the
        // list length; ShowPacks hides any slot past the list. Example: from 0, the left arrow
        // gives -6, which clamps to 0.
        m_indexProduct = Mathf.Clamp(m_indexProduct, 0, System.Enum.GetValues(typeof(CHICKEN_PRODUCT_ID)).Length);
        ShowPacks();
        return true;
    }

    public override void Refresh()
    {
        base.Refresh();
        // Redraws the packs so the multiplier labels and ticks follow the current values.
        ShowPacks();
    }
}
