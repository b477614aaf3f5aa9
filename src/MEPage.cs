/*
 * A screen page built on Unity's immediate-mode GUI: it owns a list of GUI elements, registers
 * itself with MEMenu, and drives fade-in/fade-out tweens, navigation buttons, hover zoom and form
 * submission. Active and Desactive switch the page on and off and run the configured action lists.
 * The first OnGUI call runs Init, which initialises every element and computes the background
 * rectangle; later Active calls only reinitialise elements. Each OnGUI then reports fade
 * completion back to MEMenu and draws and handles every element. SubmitForm validates form fields
 * and publishes their values through MEMenu.formData.
 */
using UnityEngine;
using System.Collections.Generic;
using BulkyPix.Unity;

[ExecuteInEditMode]
//! Define a container of GUIElements
public class MEPage : MonoBehaviour
{
    #region PUBLIC

	//! First value corespond to the menu identifier
	public static int UnknowID = -1;

	/// <summary>
	/// The menu type is not stored on the page; it is looked up from GUIConstants for this page on
	/// every read.
	/// </summary>
	public GUIConstants.MenuType menuType{
		get { return GUIConstants.GetMenuType(this); }
	}

	//! Locks user input
	//! This property is only interresting for form
	//! Default (true)
	public bool m_lockInput = true;

	//! Is screen locked?
	//! if true an overlay will appears until your drop event is finished
	public bool isScreenLocked = false;

	//! Is page a form?
	//! if true an overlay will appears until your drop event is finished
	public bool isForm = false;

	//! Page identifier (a.k.a 'PageID')
	public int m_pageId = UnknowID;

	//! List of all GUI Elements
	public List<MEGUIElement> m_elementsList = new List<MEGUIElement>();

	//! List of all Modifiers fed when page is active
	public List<MEAction> m_onActiveActionsList = new List<MEAction>();

	//! List of all Modifiers fed when page is desactive
	public List<MEAction> m_OnDisactiveActionsList = new List<MEAction>();

	//! Is menu persistant
	public bool m_PersistantHUD = false;

	//! Title of the page
	public string m_title = string.Empty;

	//! Menu has background?
	public bool m_hasBackground = false;

	//! Texture of background
	public Texture m_backgroundTexture;

	//! Menu has random background?
	public bool m_hasRandomBackground;

	//! Textures of background
	public int m_nbOfRotBackground;

	/// <summary>
	/// Pool of textures that rotateBackGround chooses from at random on each activation.
	/// </summary>
	public List<Texture> m_rotBackground;

	//! Background size
	public Vector2 m_backgroundSize = new Vector2(1.0f, 1.0f);

	//! The background is stretched to the border
	//! If true background resolution is unpredictable
	public bool m_BackgroundStretch = false;

	//! Delay before activate fade (actif if MEMenu.UseBetweenPageFade true)
	public float m_delayFade;

	/// <summary>
	/// Set only by Init during the first OnGUI; until then Active skips element Reinit because the
	/// elements have not been initialised.
	/// </summary>
	private bool m_init;

	/// <summary>
	/// A zero width means "not yet computed"; Init builds the rectangle only while the width is
	/// still 0.
	/// </summary>
	private Rect m_backgroundRect = default(Rect);

	//! Get true if the menu has the fade behavior (property like)
	public virtual bool HasFade{
		// True as soon as one element has a fade direction; an empty element list gives false.
		get{
			foreach(MEGUIElement element in m_elementsList)
			{
				if(element.fade != MEElementFade.NONE)
				{
					return true;
				}
			}
			return false;
		}
	}
	#endregion

	#region VIRTUAL METHODS
	//! Called when MEPage is waked up
    void Awake()
    {
		// Only pages without an identifier register here, translate their title and are
		// force-deactivated; pages with a preset id skip all of it.
		if(m_pageId == UnknowID)
		{
			m_pageId = MEMenu.RegisterPage(this);
			// The stored title is treated as a text key: a title "options" is replaced by the text
			// found for "txt_options".
			m_title = UTextManager.GetText("txt_" + m_title);
			if(tag != "MEPage")
			{
				tag = "MEPage";
			}
			// Forced, so even a persistent HUD page starts disabled.
			Desactive(true);
		}
	}

	public virtual void OnEnable()
	{
		// Registers again on every enable; unlike Awake, the returned id is ignored.
		MEMenu.RegisterPage(this);
	}

	//! Called when MEPage is activated
	public virtual void Active()
	{
 		gameObject.active = true;
        enabled = true;
		if (m_pageId == UnknowID) {
			m_pageId = MEMenu.RegisterPage (this);
		}

		// Runs before the fade setup so the newly chosen texture is the one shown while fading in.
		rotateBackGround();

		if(HasFade)
		{
			// Each element gets a larger delay than the one before. With m_delayFade 0.2, the
			// curve tweens get delays 0, 0.2, 0.4, and the fallback tweens start at 1.0, 1.2, 1.4.
			int counter = 0;
			foreach(MEGUIElement element in m_elementsList)
			{
				// The configured curve is used only if it has at least two keys; otherwise a plain
				// numeric tween is built.
				if(MEMenu.Instance.m_fadeInCurve != null && MEMenu.Instance.m_fadeInCurve.keys.Length > 1)
				{
					element.tween = new METween(MEMenu.Instance.m_fadeInCurve, false, m_delayFade * counter);
				} else {
					element.tween = new METween(1.0f + m_delayFade * counter, 1.0f, 0.0f);
				}
				counter++;
			}
			// With a fade, MEMenu switches to its fade-in status and OnGUI later reports
			// FadeInCompleted; without a fade the page is activated at once.
			MEMenu.Instance.StartFadeIn();
		}else {
			MEMenu.Instance.ActivePage();
		}

		foreach(MEAction action in m_onActiveActionsList)
		{
			action.ExecuteMethod();
		}

		// Skipped on the very first activation, because OnGUI's Init performs the first
		// initialisation.
		if(m_init) { 
			foreach(MEGUIElement element in m_elementsList) { 
				element.Reinit();
			}
		}
	}

	//! Called when MEPage is desactivated
	public virtual void Desactive(bool a_force = false)
	{
		// Persistent HUD pages ignore ordinary deactivation unless a_force is set.
		if(!m_PersistantHUD || a_force)
		{
			// The enabled guard makes the disabled event and the deactivation actions fire once,
			// not on every repeated call. The GameObject itself stays active.
			if(enabled)
			{
				enabled = false;
				MEMenu.Instance.CallPageDisabledEvent(this);

				foreach(MEAction action in m_OnDisactiveActionsList)
				{
					action.ExecuteMethod();
				}
			}

		}
	}
	//! Start the fade out effect
	//! @warning (Methods wait for MEMenu::OnFadeOutCompleted event)
	public virtual void StartFadeOut()
	{
		// Every element gets a tween, whether or not it fades. OnGUI's FADEOUT branch reads these
		// tweens and calls FadeOutCompleted once the fading ones finish.
		foreach(MEGUIElement element in m_elementsList)
		{
			if(MEMenu.Instance.m_fadeOutCurve != null && MEMenu.Instance.m_fadeOutCurve.keys.Length > 1)
			{
				element.tween = new METween(MEMenu.Instance.m_fadeOutCurve, true);
			} else {
				element.tween = new METween(1.0f, 0.0f, 1.0f);
			}
		}
	}

	public virtual int PageId
	{
		get{ return m_pageId; }
		set{ m_pageId = value; }
	}

	/// <summary>
	/// Passes a language change on to every element.
	/// </summary>
	void ReInitLanguage()
	{
		foreach(MEGUIElement element in m_elementsList)
		{
			element.ReinitLanguage();
		}
	}
	#endregion

	#region PRIVATE
	void Init()
	{
		foreach(MEGUIElement element in m_elementsList)
		{
			element.Init(this);
		}

		if(m_hasBackground)
		{
			// The else branch runs when there is no texture, or when a rectangle was already
			// computed; either way it clears m_hasBackground.
			if(m_backgroundTexture != null && m_backgroundRect.width == 0.0f)
			{

				Vector2 resolution = MEUtilities.GetResolution();
				// The rectangle is centred on screen. For example, size (0.8, 0.8) at 1000x500
				// gives x 100, y 50, width 800, height 400.
				m_backgroundRect = new Rect(
						(1.0f - m_backgroundSize.x) / 2.0f * resolution.x,
						(1.0f - m_backgroundSize.y) / 2.0f * resolution.y,
						m_backgroundSize.x * resolution.x,
						m_backgroundSize.y * resolution.y
					);
				if(!m_BackgroundStretch)
				{
					// The rectangle is only ever widened, never made taller. For example, a
					// 2000x500 texture (ratio 4) against the 800x400 rectangle (ratio 2) gets
					// width 1600 and x -300, which stays horizontally centred on the 1000-wide
					// screen.
					float xratio = ((float)m_backgroundTexture.width) / ((float)m_backgroundTexture.height);
					if(xratio > m_backgroundRect.width / m_backgroundRect.height)
					{

						m_backgroundRect.width = m_backgroundRect.height * xratio;
						m_backgroundRect.x = - (m_backgroundRect.width - resolution.x) / 2.0f;
					}		
				}

			}
			else 
			{
				m_hasBackground = false;
			}
		}
		m_init = true;
	}

	void rotateBackGround()
	{
		if(m_hasRandomBackground && (m_rotBackground != null))
		{
			// Range with int arguments excludes the maximum, so any index of the list can be
			// picked. A null entry keeps the previous texture.
			int id = UnityEngine.Random.Range(0,m_rotBackground.Count);
			if(m_rotBackground[id] != null)
			{
				m_hasBackground = true;
				m_backgroundTexture = m_rotBackground[id];
			}
		}
	}
	#endregion

	#region REMOVEME
	public virtual MEGUIElement GetElement(string a_key)
	{
		// Returns the first element with that name, or null if none matches.
		return m_elementsList.Find((MEGUIElement a_element) =>
		                           {
			return a_element.name == a_key;
		});
	}

	//! Return non-serialized title
	public virtual string GetPageTitle()
	{
		// Falls back to the GameObject name when no title was set.
		if(m_title == string.Empty)
			return name;

		return m_title;
	}

	//! Check for tuto container (used for CC)
	public virtual void CheckForTutoContainer(ref Rect a_container)
	{
		// If several containers match, the last one wins; a_container is left unchanged when none
		// has a width.
		foreach(MEGUIElement element in m_elementsList)
		{
			if(element.type == ELEMENT_TYPE_t.TUTO_CONTAINER && element.rect.width != 0)
			{
				a_container = element.rect;
			}
		}
	}

	void OnGUI()
	{
		// Initialisation is deferred to the first GUI call, so elements and the background are
		// prepared once, before anything is drawn.
		if(!m_init)
		{
			Init();
		}

		// A hidden frame also skips the fade-completion checks, so fades cannot complete during
		// that frame.
		if(MEMenu.m_hideThisFrame)
			return;

		if(MEMenu.IsPopUpActive())
		{
			// An open popup dims the whole page by halving the GUI tint; the tint is reset to
			// white after all elements are drawn.
			GUI.color = new Color(0.5f, 0.5f, 0.5f);
		}

		if(m_hasBackground)
		{
			GUI.DrawTexture(m_backgroundRect, m_backgroundTexture);
		}

		// Starts true, so a page with no running fade tweens reports completion in the same frame.
		bool isFinished = true;
		switch(MEMenu.Status)
		{
		case MENU_STATUS_t.FADEIN:
			{
				foreach(MEGUIElement element in m_elementsList)
				{
					if(element.fade != MEElementFade.NONE && element.tween != null && !element.tween.IsFinished)
					{
						isFinished = false;
					}
				}

				if(isFinished)
				{
					MEMenu.Instance.FadeInCompleted();
				}
			}
			break;
		case MENU_STATUS_t.FADEOUT:
			{
				foreach(MEGUIElement element in m_elementsList)
				{
					if(element.fade != MEElementFade.NONE && !element.tween.IsFinished)
					{
						isFinished = false;
					}
				}
				
				if(isFinished)
				{
					MEMenu.Instance.FadeOutCompleted();
				}
			}
			break;
		default:
			break;
		}

		// Menu not active don't check frame
		if(!enabled)	return;

		Rect rect;
		// The page tint is saved so tutorial highlighting can return non-highlighted elements to
		// it.
		Color color = GUI.color;
		foreach(MEGUIElement element in m_elementsList)
		{
			rect = element.rect;
			if(MEMenu.isTutoActive())
			{
				// During a tutorial, elements of the current slide are drawn in full white while
				// the others keep the dimmed tint.
				if(element.m_tutoElement && MEMenu.isThisTutoSlide(element.m_typeTuto, element.m_tutoSlideNb))
				{
					GUI.color = Color.white;
				}else{
					GUI.color = color;
				}
				if(element.type == ELEMENT_TYPE_t.TUTO_CONTAINER && element.rect.width != 0)
				{
					MEMenu.ReplaceTutoFromContainer(element.rect);
				}
			}

			// While a fade tween runs, the element is drawn at an offset copy of its rectangle;
			// element.rect itself is not moved.
			if(element.fade != MEElementFade.NONE && element.tween != null && !element.tween.IsFinished)
			{
				rect = ElementFade(element);
			}

			bool clicked = false;
			if(element.type == ELEMENT_TYPE_t.BUTTON || element.type == ELEMENT_TYPE_t.CHECKBOX)
			{
				// A true result from DisplayElement is treated as a click on the button or
				// checkbox.
				if(element.DisplayElement(rect, false
				                          ,1.0f, false)
				)
				{	
					// A click counts only when MEMenu accepts clicks in its current state and is
					// ready. Navigation also needs element.Active() to return true.
					if(MEMenu.StatusClickable(element.m_tutoElement) && MEMenu.IsReady)
					{
						if(element.Active())
						{
							switch(element.btype)
							{					
								// GoTo Page
								case BUTTON_TYPE_t.GOTO_PAGE :
									// A locked screen blocks navigation, but the click is still
									// consumed.
									if(!GUIManager.IsScreenLocked)
									{
										GUIManager.GotoMenu(element.targetComponent as MEPage);
									}
									break;
									
								// Back Page
								case BUTTON_TYPE_t.BACK_PAGE :
									if(!GUIManager.IsScreenLocked)
									{
										MEMenu.GoBackPage();
									}
									break;
							}
						}
						// Marks the element as handled, so the second draw below is skipped for it
						// this frame.
						clicked = true;
					}
				}
			}

			if(!clicked && enabled)
			{
				// The open-select-box flag is passed so elements can react while any select box on
				// the page is open.
				element.DisplayElement(rect, false, 1.0f, HasSelectBoxOpened());
			}

			if(element.type == ELEMENT_TYPE_t.BUTTON && element.m_modifiersState != ELEMENT_STATE_t.LOCKED && MEMenu.Instance.m_zoomOnHoverButtons && !MEMenu.IsPopUpActive())
			{
				// The pointer y is flipped with Screen.height so it matches GUI coordinates, whose
				// origin is the top-left corner.
				if(element.rect.Contains(new Vector2(MEInput.CurPointerInputs.position.x, Screen.height - MEInput.CurPointerInputs.position.y)))
				{
					if(!element.hover)
					{
						// Grows the rectangle by 5% around its centre. For example, width 200 at x
						// 100 becomes width 210 at x 95.
						element.rect.x -= 2.5f * element.rect.width / 100;
						element.rect.width += 5.0f * element.rect.width / 100;
						element.rect.y -= 2.5f * element.rect.height / 100;
						element.rect.height += 5.0f * element.rect.height / 100;
						element.hover = true;
					}
				}else if(element.hover)
				{
					// Undoes the zoom: 210 / 1.05 gives 200, then x moves right by 2.5% of the
					// restored width (5), back to 100.
					element.rect.width /= 1.05f;
					element.rect.x += 2.5f * element.rect.width / 100;
					element.rect.height /= 1.05f;
					element.rect.y += 2.5f * element.rect.height / 100;
					element.hover = false;
				}
			}
			// Hover effects are turned off while a popup is open.
			element.enabledHover = !MEMenu.IsPopUpActive();
		}

		if(MEMenu.IsPopUpActive())
		{
			GUI.color = Color.white;
		}
	}

	/// <summary>
	/// Offsets grow with tween.Value. At Value 1, LEFT and TOP push the rectangle fully off the
	/// top-left edges, and RIGHT and BOTTOM place it at the far edges of MEngine.Resolution. For
	/// example, LEFT with x 100, width 50 and Value 0.5 gives x 100 - 0.5 * 150 = 25.
	/// </summary>
	Rect ElementFade(MEGUIElement a_element)
	{
		Rect rect = new Rect(a_element.rect);
		if(a_element.tween == null || a_element.tween.IsFinished)
			return rect;

		switch(a_element.fade)
		{
		case MEElementFade.LEFT:
			rect.x -= a_element.tween.Value * rect.xMax;
			break;
		case MEElementFade.RIGHT:
			rect.x += a_element.tween.Value * (MEngine.Resolution.x - rect.x);
			break;
		case MEElementFade.TOP:
			rect.y -= a_element.tween.Value * rect.yMax;
			break;
		case MEElementFade.BOTTOM:
			rect.y += a_element.tween.Value * (MEngine.Resolution.y - rect.y);
			break;
		}
		return rect;
	}

	void OnDrawGizmos(){ DrawGizmos(false); }

	void OnDrawGizmosSelected()
	{
		DrawGizmos(true);
	}

	/// <summary>
	/// Scene-view map: a cube marks each page, and lines run to the target page of each GOTO
	/// button, stopping one unit short. The sphere at the target is larger and green if that page
	/// has a back button. When the page is selected, a red sphere marks that it contains a back
	/// button.
	/// </summary>
	void DrawGizmos(bool a_selected = false)
	{
		if(a_selected)
		{
			Gizmos.color = Color.green;
		}else{
			Gizmos.color = Color.grey;
		}
		Gizmos.DrawCube(gameObject.transform.position, Vector3.one * 2);
		foreach(MEGUIElement element in m_elementsList)
		{
			if(element.type == ELEMENT_TYPE_t.BUTTON)
			{
				switch(element.btype)
				{
					// GoTo Page
				case BUTTON_TYPE_t.GOTO_PAGE :
					if(element.targetComponent != null)
					{
						Vector3 a_dir = (element.targetComponent.transform.position - gameObject.transform.position).normalized;
						Gizmos.DrawLine(gameObject.transform.position, element.targetComponent.transform.position - a_dir);
						Color colorHard = Gizmos.color;
						if(((MEPage)element.targetComponent).HasBackButton())
						{
							Gizmos.color = Color.green;
							Gizmos.DrawSphere(element.targetComponent.transform.position - a_dir, 0.4f);
						}else{
							Gizmos.color = Color.gray;
							Gizmos.DrawSphere(element.targetComponent.transform.position - a_dir, 0.3f);
						}
						Gizmos.color = colorHard;
					}
					break;
					
					// Back Page
				case BUTTON_TYPE_t.BACK_PAGE :
					if(a_selected)
					{
						Color colorHard = Gizmos.color;
						Gizmos.color = Color.red;
						Gizmos.DrawSphere(gameObject.transform.position, 1.2f);
						Gizmos.color = colorHard;
					}
					break;
				default: 
					break;
				}
			}
		}
	}

	public virtual bool HasBackButton()
	{
		foreach(MEGUIElement element in m_elementsList)
		{
			if(element.type == ELEMENT_TYPE_t.BUTTON && element.btype == BUTTON_TYPE_t.BACK_PAGE)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True while any element on the page has its select box open.
	/// </summary>
	public virtual bool HasSelectBoxOpened()
	{
		foreach(MEGUIElement element in m_elementsList)
		{
			if(element.isSelectecBoxOpened)
			{
				return true;
			}
		}
		return false;
	}

	/***********************
	 * Manage Form
	 ***********************/
	public virtual bool SubmitForm()
	{
		// On a non-form page nothing is collected, so the method publishes an empty dictionary and
		// returns true.
		Dictionary<string, string> dictionnaryFormData = new Dictionary<string, string>();
		bool checkFormField = false;
		
		if(isForm)
		{
			List<MEGUIElement> pwdList = new List<MEGUIElement>();
			// Check for each field is required
			foreach(MEGUIElement element in m_elementsList)
			{
				// Buttons, images and NONE elements are not form data. Element names must be
				// distinct among the collected fields, since Dictionary.Add throws on a repeated
				// key.
				if(element.type != ELEMENT_TYPE_t.BUTTON && element.type != ELEMENT_TYPE_t.IMAGE 
				   && element.type != ELEMENT_TYPE_t.NONE)
				{
					if(element.type == ELEMENT_TYPE_t.TEXTFIELD || element.type == ELEMENT_TYPE_t.PASSWORDFIELD
					   || element.type == ELEMENT_TYPE_t.TEXTAREA)
					{
						if(element.type == ELEMENT_TYPE_t.PASSWORDFIELD && element.equalityForForm)
						{
							pwdList.Add(element);
						}
						// Collection continues after a missing field, so every empty required
						// field gets flagged in one pass.
						if(element.requiredFieldForm && (element.dynamicText == string.Empty))
						{
							element.showFieldFormRequired = true;
							checkFormField = true;
						}else {
							element.showFieldFormRequired = false;
						}
						dictionnaryFormData.Add(element.name, element.dynamicText);
					}else if(element.type == ELEMENT_TYPE_t.CHECKBOX)
					{
						dictionnaryFormData.Add(element.name, element.selected.ToString());
					}else if(element.type == ELEMENT_TYPE_t.SELECTBOX)
					{
						dictionnaryFormData.Add(element.name, element.selectedBoxIndex.ToString());
					}
				}
			}

			// Compares the text of the password fields marked for equality. The first non-empty
			// text becomes the reference: with texts "", "abc", "abc" the fields match, but "abc",
			// "abd" do not.
			string eqStr = string.Empty;
			bool isEqual = true;
			foreach(MEGUIElement element in pwdList)
			{
				if(eqStr == string.Empty)
				{
					eqStr = element.text;
				}
				if(eqStr != element.text)
				{
					isEqual = false;
				}
			}
			// On a mismatch, the password fields are cleared and marked required, and the method
			// returns before any form data is published.
			if(!isEqual)
			{
				MEMenu.AddPopup(string.Empty,UTextManager.GetText("txt__FormFieldPwdError"), MEPopupType.Alert);
				foreach(MEGUIElement pwd in pwdList)
				{
					pwd.requiredFieldForm = true;
					pwd.text = string.Empty;
				}
				return false;
			}
		}
		
		// Form data is published only when no required field was empty; the return value reports
		// whether the submission went through.
		if(!checkFormField)
		{
			MEMenu.formData = dictionnaryFormData;
		}else {
			MEMenu.AddPopup(string.Empty,UTextManager.GetText("txt__FormFieldMissing"), MEPopupType.Alert);
		}

		return !checkFormField;
	}
	#endregion
}
