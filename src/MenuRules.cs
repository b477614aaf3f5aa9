/*
 * Shows a four-page rules screen: a title set once, then a body text taken from a key list by the
 * current page index. Previous and next arrows step that index and hide themselves at either end.
 * refreshCurrentPage runs from InitInterface and again as each arrow is bound, so the text and
 * arrow visibility are right whichever happens first.
 */
using System;
using BulkyPix.Unity;

public class MenuRules : MenuBase
{
    const String BTN_NEXT = "btn_fleche_regle_droite";
    const String BTN_PREV = "btn_fleche_regle_gauche";

    /// <summary>
    /// Keys are looked up by page index, so entry order is page order; the array size is tied to
    /// RULES_PAGE_COUNT.
    /// </summary>
    String[] RULES_TEXT_LIST = new String[MenuRules.RULES_PAGE_COUNT]
    {
        "txt__regle_jeu_detail_1",
        "txt__regle_jeu_detail_2",
        "txt__regle_jeu_detail_3",
        "txt__regle_jeu_detail_4"
    };

    const int RULES_PAGE_COUNT = 4;
    GUIButton m_btnPrevious;
    GUIButton m_btnNext;

    int m_currentPage = 0;
    public MenuRules() : base(GUIConstants.MenuType.Rules, "chicken_interface/CLIP_mc_ecran_aide_prefab")
	{
	}

    protected override void InitInterface()
    {
        base.InitInterface();
        Utils.SetClipText(this.m_movieClip, "mc_txt_infos_custo", UTextManager.GetText("txt__regle_jeu"));
        this.m_currentPage = 0;
        this.refreshCurrentPage();
    }

    protected override void EndInitInterface()
    {
        base.EndInitInterface();
    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);

        if (_button == null)
        {
            return;
        }

        switch (_button.buttonName)
        {
        case BTN_NEXT:
            {
                this.m_btnNext = _button;
                _button.SetCallBack(new CallBackBtnMethod(this.onNextButton), null, null);
                // Refreshing here sets this arrow's visibility as soon as it is stored; a refresh
                // made before the button was bound had to skip it.
                this.refreshCurrentPage();
            }
            break;
        case BTN_PREV:
            {
                this.m_btnPrevious = _button;
                _button.SetCallBack(new CallBackBtnMethod(this.onPreviousButton), null, null);
                this.refreshCurrentPage();
            }
            break;
        }
    }

    /// <summary>
    /// There is no bounds check here: the index stays within 0..3 only because refreshCurrentPage
    /// hides the next arrow on the last page and the previous arrow on the first.
    /// </summary>
    bool onNextButton(GUIButton _button)
    {
        this.m_currentPage++;
        this.refreshCurrentPage();
        return true;
    }

    bool onPreviousButton(GUIButton _button)
    {
        this.m_currentPage--;
        this.refreshCurrentPage();
        return true;
    }

    void refreshCurrentPage()
    {
        Utils.SetClipText(this.m_movieClip, "mc_txt_regle", UTextManager.GetText(this.RULES_TEXT_LIST[this.m_currentPage]));

        // Each arrow is tested before use because it stays unset until InitButton binds it.
        if (this.m_btnPrevious)
        {
            this.m_btnPrevious.Visible = (this.m_currentPage > 0);
        }
        if (this.m_btnNext)
        {
            // With 4 pages, next shows on pages 0 to 2 and previous on pages 1 to 3.
            this.m_btnNext.Visible = (this.m_currentPage < MenuRules.RULES_PAGE_COUNT - 1);
        }
    }
}
