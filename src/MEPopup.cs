/*
 * Holds the content, layout and lifecycle of one on-screen popup. Update advances it per frame: it
 * runs Init while the state is Init, then drives the Notif fade and the timed Tuto close through
 * state and closeTimer. MyOnGUI, which uses GUILayout and so belongs in a GUI pass, draws the
 * title, image, text or custom content and an Ask input field. It then draws the buttons for the
 * popup's type, closing through MEMenu and answering through onAnswerAction. The constructors
 * share field setup and differ in sizing, content source and tutorial data.
 */
using System;
using UnityEngine;

public class MEPopup
{
	public int                                      id;
	public MEPopupType                              type;
	public GUIContent                               title;
	public GUIContent                               text;
	/// <summary>
	/// Text typed into the Ask popup's field; the valid button does nothing while it is empty.
	/// </summary>
	public string                                   m_field; // serait mieux en concept avec un tableau de GUIContent pour créer les inputs
	public GUIContent                               buttonText1;
	public GUIContent                               buttonText2;
	public MEAction                                 action;
	/// <summary>
	/// Multicast; handlers receive true for validate and false for cancel or back.
	/// </summary>
	public System.Action<bool>                      onAnswerAction;
	public Rect                                     rect;
	public bool                                     overflow;
	public Vector2                                  overflowScrollPos;
	public Texture                                  image;
	public METween                                  tween;
	public GUISkin                                  skin;
	/// <summary>
	/// Starts as the display duration, becomes a Time.time deadline in Init, and is reset to 0 once
	/// the fade-out starts; a negative value on a Tuto popup means it waits for its button.
	/// </summary>
	public float                                    closeTimer;
	public MEPopupState                             state;
	public GUILayoutOption[]                        layoutOptions;
	public bool                                     ready;
	/// <summary>
	/// When set, it replaces the text label and is given the area left below the title and image.
	/// </summary>
	public System.Action<Rect>                      GuiPopupContent;

	public int m_tutoSlideID = -1;
	public TutoType m_tutoType = TutoType.NONE;
	public bool m_need_to_close;
	public bool m_need_execute;

	/// <summary>
	/// Sizes the popup to 80% of the screen around its centre; e.g. a 1000x800 screen centred at
	/// (500,400) gives Rect(100, 80, 800, 640). Title text is looked up under "txt_" plus a_title,
	/// while a_text is shown as passed.
	/// </summary>
	public MEPopup(MEPopupType a_type, string a_title, string a_text, MEAction a_action=null, Texture a_image=null, GUISkin a_skin=null, float a_displayTime=0, params GUILayoutOption[] a_layoutOptions)
	{
		id = 0;
		type=a_type;
		m_field = string.Empty;
		title = new GUIContent(BulkyPix.Unity.UTextManager.GetText("txt_"+a_title));
		text = new GUIContent(a_text);
		buttonText1 = new GUIContent(BulkyPix.Unity.UTextManager.GetText("txt__Valid"));
		buttonText2 = new GUIContent(BulkyPix.Unity.UTextManager.GetText("txt__Cancel"));
		Vector2 _center = MEUtilities.GetScreenCenter();
		rect = new Rect(_center.x-Screen.width*0.8f/2,_center.y-Screen.height*0.8f/2,Screen.width*0.8f,Screen.height*0.8f);
		// Tuto popups let the active page adjust the rectangle, so this overload needs
		// MEMenu.pageActive set for them.
		if(a_type==MEPopupType.Tuto)
			MEMenu.pageActive.CheckForTutoContainer(ref rect);
		overflow = false;
		overflowScrollPos = Vector2.zero;
		action = a_action;
		image = a_image;
		tween = null;
		skin=a_skin;
		closeTimer = a_displayTime;
		state = MEPopupState.Init;
		layoutOptions=a_layoutOptions;
		ready=false;
	}

	/// <summary>
	/// Only a_rect's size is used and the popup is recentred; a 400x300 a_rect with the centre at
	/// (500,400) becomes Rect(300, 250, 400, 300).
	/// </summary>
	public MEPopup(Rect a_rect, MEPopupType a_type, string a_title, string a_text, MEAction a_action=null, Texture a_image=null, GUISkin a_skin=null, float a_displayTime=0, params GUILayoutOption[] a_layoutOptions)
	{
		id = 0;
		type=a_type;
		m_field = string.Empty;
		title = new GUIContent(BulkyPix.Unity.UTextManager.GetText("txt_"+a_title));
		text = new GUIContent(a_text);
		buttonText1 = new GUIContent(BulkyPix.Unity.UTextManager.GetText("txt__Valid"));
		buttonText2 = new GUIContent(BulkyPix.Unity.UTextManager.GetText("txt__Cancel"));
		Vector2 _center = MEUtilities.GetScreenCenter();
		rect = new Rect(_center.x-a_rect.width/2,_center.y-a_rect.height/2,a_rect.width,a_rect.height);
		if(a_type==MEPopupType.Tuto)
			MEMenu.pageActive.CheckForTutoContainer(ref rect);
		overflow = false;
		overflowScrollPos = Vector2.zero;
		action = a_action;
		image = a_image;
		tween = null;
		skin=a_skin;
		closeTimer = a_displayTime;
		state = MEPopupState.Init;
		layoutOptions=a_layoutOptions;
		ready=false;
	}

	/// <summary>
	/// Leaves text unset and draws through a_gui instead, which MyOnGUI prefers whenever
	/// GuiPopupContent is set.
	/// </summary>
	public MEPopup(MEPopupType a_type, string a_title, Action<Rect> a_gui, MEAction a_action=null, Texture a_image=null, GUISkin a_skin=null, float a_displayTime=0, params GUILayoutOption[] a_layoutOptions)
	{
		id = 0;
		type=a_type;
		m_field = string.Empty;
		title = new GUIContent(BulkyPix.Unity.UTextManager.GetText("txt_"+a_title));
		
		GuiPopupContent = a_gui;
		buttonText1 = new GUIContent(BulkyPix.Unity.UTextManager.GetText("txt__Valid"));
		buttonText2 = new GUIContent(BulkyPix.Unity.UTextManager.GetText("txt__Cancel"));
		Vector2 _center = MEUtilities.GetScreenCenter();
		rect = new Rect(_center.x-Screen.width*0.8f/2,_center.y-Screen.height*0.8f/2,Screen.width*0.8f,Screen.height*0.8f);
		if(a_type==MEPopupType.Tuto)
			MEMenu.pageActive.CheckForTutoContainer(ref rect);
		overflow = false;
		overflowScrollPos = Vector2.zero;
		action = a_action;
		image = a_image;
		tween = null;
		skin=a_skin;
		closeTimer = a_displayTime;
		state = MEPopupState.Init;
		layoutOptions=a_layoutOptions;
		ready=false;
	}

	/// <summary>
	/// Same sizing as the first overload plus tutorial type and slide id; unlike the others it
	/// skips the tuto adjustment when no page is active.
	/// </summary>
	public MEPopup(MEPopupType a_type, string a_title, string a_text, MEAction a_action=null, Texture a_image=null, GUISkin a_skin=null, float a_displayTime=0, TutoType a_tutoType=TutoType.NONE, int a_tutoSlideID=-1, params GUILayoutOption[] a_layoutOptions)
	{
		id = 0;
		type=a_type;
		m_field = string.Empty;
		title = new GUIContent(BulkyPix.Unity.UTextManager.GetText("txt_"+a_title));
		m_tutoSlideID = a_tutoSlideID;
		m_tutoType = a_tutoType;
		text = new GUIContent(a_text);
		buttonText1 = new GUIContent(BulkyPix.Unity.UTextManager.GetText("txt__Valid"));
		buttonText2 = new GUIContent(BulkyPix.Unity.UTextManager.GetText("txt__Cancel"));
		Vector2 _center = MEUtilities.GetScreenCenter();
		rect = new Rect(_center.x-Screen.width*0.8f/2,_center.y-Screen.height*0.8f/2,Screen.width*0.8f,Screen.height*0.8f);
		if(a_type==MEPopupType.Tuto && MEMenu.pageActive != null)
			MEMenu.pageActive.CheckForTutoContainer(ref rect);
		overflow = false;
		overflowScrollPos = Vector2.zero;
		action = a_action;
		image = a_image;
		tween = null;
		skin=a_skin;
		closeTimer = a_displayTime;
		state = MEPopupState.Init;
		layoutOptions=a_layoutOptions;
		ready=false;
	}

	public void addACallBackOnClosePopup(System.Action<bool> a_action)
	{
		// Each call adds another handler, so adding the same one twice runs it twice.
		onAnswerAction += a_action;
	}

	public void Update()
	{
		// Init moves Notif and Tuto popups out of Init, so for them it runs on the first Update
		// only.
		if(state==MEPopupState.Init)
			Init();

		switch(type)
		{
		case MEPopupType.Notif:	// update toutes les frames, uniquement tant que le popup est affiche
			// Notif moves from FadeIn to Showing when the entry tween ends, and from FadeOut to
			// Closing when the exit tween ends.
			if(tween.IsFinished)
			{
				if(state==MEPopupState.FadeIn)
					state=MEPopupState.Showing;
				else if(state==MEPopupState.FadeOut)
				{
					state=MEPopupState.Closing;
					// need to be the last instruction in closing
					MEMenu.Instance.StartCoroutine(MEMenu.Instance.ClosePopupSafe(this,false));
				}
			}

			// closeTimer is a Time.time deadline here; reaching it starts an exit tween that swaps
			// the entry tween's last two arguments.
			if(state==MEPopupState.Showing && Time.time>=closeTimer)
			{
				state=MEPopupState.FadeOut;
				tween = new METween(1, 0,-rect.height);
				closeTimer = 0;
			}
			break;
		case MEPopupType.Tuto:	// update toutes les frames, uniquement tant que le popup est affiche
			// Only a positive deadline auto-closes; zeroing it first makes the answer and close
			// happen once, and the callback gets true as if validated.
			if(Time.time>=closeTimer && closeTimer>0)
			{
				closeTimer = 0;
				onAnswerAction.Invoke(true);
				MEMenu.Instance.StartCoroutine(MEMenu.Instance.ClosePopupSafe(this,false));
			}
			break;
		case MEPopupType.Ask:
			break;
		}
	}

	public void Init()
	{
		// Notif popups, and Tuto popups with a positive duration, get an entry tween and default
		// to 2.5 seconds when no duration was given.
		if(type==MEPopupType.Notif || (type==MEPopupType.Tuto && closeTimer>0))
		{
			tween = new METween(1, -rect.height,0);
			closeTimer = closeTimer==0 ? 2.5f : closeTimer;
		}

		// Turns the duration into a deadline by adding the tween's EndTime; e.g. a Notif built
		// with a_displayTime 0 ends up at 2.5 plus EndTime. Negative Tuto timers have no tween and
		// are left alone.
		if(closeTimer>0 && tween!=null)
			closeTimer += tween.EndTime;

		if(type==MEPopupType.Notif)
			state=MEPopupState.FadeIn;

		// Tuto popups show at once; a negative timer marks one that waits for its button rather
		// than auto-closing.
		if(type==MEPopupType.Tuto)
		{
			state=MEPopupState.Showing;
		}

		// Takes font, normal state, size and style from the menu skin's label but keeps this
		// skin's own label colour, read before normal is replaced and written back after.
		if(skin!=null)
		{
			Color _c = skin.label.normal.textColor;
			skin.label.font = MEMenu.GUISkin.label.font;
			skin.label.normal = MEMenu.GUISkin.label.normal;
			skin.label.fontSize = MEMenu.GUISkin.label.fontSize;
			skin.label.fontStyle = MEMenu.GUISkin.label.fontStyle;
			skin.label.normal.textColor=_c;
		}
	}

	public void MyOnGUI()
	{
		if(state!=MEPopupState.Closing)				// closing doit chercher à ne jamais faire de GUI, de toute façon ne va pas dessiner => ne doit pas modifier la GUISkin
		{
			if(skin!=null)
				GUI.skin = skin;

			// Row width: explicit layoutOptions win, Notif rows stretch, others get a minimum of
			// rect.width minus 20 and the box borders, up to rect.width; e.g. width 800 with
			// 10-pixel borders allows 760 to 800.
			if(layoutOptions!=null && layoutOptions.Length>0)
				GUILayout.BeginHorizontal(layoutOptions);
			else if(type==MEPopupType.Notif)
				GUILayout.BeginHorizontal(new GUILayoutOption[]{GUILayout.ExpandWidth(true)});
			else
			{
				GUILayout.BeginHorizontal(new GUILayoutOption[]{GUILayout.MinWidth(rect.width-20-(MEMenu.GUISkin.box.border.left+MEMenu.GUISkin.box.border.right)),GUILayout.ExpandWidth(true),GUILayout.MaxWidth(rect.width)});
			}

			GUILayout.BeginVertical(new GUILayoutOption[]{GUILayout.ExpandWidth(true)});

			if (skin == null) {// We dont draw Image and title if we have a skin on the theme because it should have icon and label on it
				// _gs is the menu skin's shared label style; its alignment is set to centred for
				// this block and restored afterwards so other labels keep theirs.
				GUIStyle _gs = MEMenu.GUISkin.label;
				TextAnchor _anchor = _gs.alignment;
				_gs.alignment = TextAnchor.UpperCenter;

				// Display title
				if (title.text.Length > 0)
					GUILayout.Label (title);
				else 
					GUILayout.FlexibleSpace ();

				// r accumulates the height taken by the title, plus the image below it, to place
				// custom content underneath.
				Rect r = GUILayoutUtility.GetLastRect ();

				// Display image
				GUILayout.BeginHorizontal ("PopUp Image");
				if (image != null) {
					GUILayout.FlexibleSpace ();
					if (skin == null)
						GUILayout.Label (image , "PopUp Image", new GUILayoutOption[] {GUILayout.MaxHeight (rect.height / 4), GUILayout.MaxWidth (rect.width / 4)});
					else
						GUILayout.Label (image, new GUILayoutOption[] {GUILayout.MaxHeight (rect.height / 4), GUILayout.MaxWidth (rect.width / 4)});

					GUILayout.FlexibleSpace ();

					r.height += GUILayoutUtility.GetLastRect ().height;
				}


				GUILayout.EndHorizontal ();

				GUILayout.EndVertical();
				GUILayout.EndHorizontal();

				// Each branch closes the first row and reopens one with the same width rules, so
				// the shared EndVertical and EndHorizontal after the branches always match a
				// Begin.
				if(layoutOptions!=null && layoutOptions.Length>0)
					GUILayout.BeginHorizontal(layoutOptions);
				else if(type==MEPopupType.Notif)
					GUILayout.BeginHorizontal(new GUILayoutOption[]{GUILayout.ExpandWidth(true)});
				else
				{
					GUILayout.BeginHorizontal(new GUILayoutOption[]{GUILayout.MinWidth(rect.width-20-(MEMenu.GUISkin.box.border.left+MEMenu.GUISkin.box.border.right)),GUILayout.ExpandWidth(true),GUILayout.MaxWidth(rect.width)});
				}

				GUILayout.BeginVertical(new GUILayoutOption[]{GUILayout.ExpandWidth(true)});

				// Display text (draw  with GUIContent)
				if(GuiPopupContent!=null){
					// Custom content gets the popup rect minus the header; e.g. rect y 80 and
					// height 640 with r.height 100 gives y 180 and height 540.
					GuiPopupContent (new Rect(rect.x, rect.y+r.height, rect.width, rect.height-r.height));
				}
				else
					GUILayout.Label(text);

				// Display intput field (if ask popup)
				if (type==MEPopupType.Ask) {
					m_field = GUILayout.TextField(m_field);
				}

				_gs.alignment = _anchor;

			}
			else {
				// With a skin, only the title is drawn above, and custom content receives the
				// whole popup rect.
				if (title.text.Length > 0)
					GUILayout.Label (title);

				GUILayout.EndVertical();
				GUILayout.EndHorizontal();

				GUILayout.FlexibleSpace ();

				// Display text (draw  with GUIContent)
				if(layoutOptions!=null && layoutOptions.Length>0)
					GUILayout.BeginHorizontal(layoutOptions);
				else if(type==MEPopupType.Notif)
					GUILayout.BeginHorizontal(new GUILayoutOption[]{GUILayout.ExpandWidth(true)});
				else
				{
					GUILayout.BeginHorizontal(new GUILayoutOption[]{GUILayout.MinWidth(rect.width-20-(MEMenu.GUISkin.box.border.left+MEMenu.GUISkin.box.border.right)),GUILayout.ExpandWidth(true),GUILayout.MaxWidth(rect.width)});
				}

				GUILayout.BeginVertical(new GUILayoutOption[]{GUILayout.ExpandWidth(true)});
				if(GuiPopupContent!=null)
					GuiPopupContent (rect);
				else
					GUILayout.Label(text);
			}
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();


			GUILayout.FlexibleSpace ();

			// Buttons
			switch(type)
			{
			case MEPopupType.Transition:
				// A left-button mouse event closes the popup with true; otherwise a mouse-down
				// from MEInput outside the layout pass closes it with false. Every close in this
				// switch acts only while MEMenu.IsReady.
				if(Event.current.isMouse && Event.current.button == 0 && MEMenu.IsReady)
					MEMenu.ClosePopup(this, true);
				else if (MEInput.IsMouseDown () && Event.current.type!=EventType.Layout && MEMenu.IsReady) {
					MEMenu.ClosePopup (this, false);
				}
				break;
			case MEPopupType.Alert:
				GUILayout.BeginHorizontal (new GUILayoutOption[] {});
				GUILayout.FlexibleSpace ();
				GUIStyle _validButton = MEMenu.GUISkin.GetStyle ("ValidButton") != null ? MEMenu.GUISkin.GetStyle ("ValidButton") : MEMenu.GUISkin.button;
				// The button is Screen.width/10 wide and its height keeps the background's aspect
				// in integer arithmetic; e.g. width 1000 and a 200x80 background give 100 and
				// 80*100/200 = 40.
				if (GUILayout.Button (buttonText1, _validButton, new GUILayoutOption[] {GUILayout.Height (_validButton.normal.background.height * (Screen.width / 10) / _validButton.normal.background.width),GUILayout.MaxWidth (Screen.width / 10)}) && MEMenu.IsReady) {
					// Closes before answering; the sound plays only if one is assigned.
					MEMenu.ClosePopup (this, true);
					if (onAnswerAction != null)
						onAnswerAction.Invoke (true);
					if (MESound.Instance.m_popUpSound != null)
						MESound.PlayOneShot (MESound.Instance.m_popUpSound, 1);
				}

				GUILayout.EndHorizontal ();
				break;
	
			case MEPopupType.Tuto:
					// Only button-closing Tuto popups draw a button, styled from the popup's own
					// skin, so such a popup needs a skin.
					if (closeTimer < 0) {
							GUILayout.BeginHorizontal (new GUILayoutOption[] {});
							GUILayout.FlexibleSpace ();
							_validButton = skin.GetStyle ("ValidButton") != null ? skin.GetStyle ("ValidButton") : skin.button;
							if (GUILayout.Button (buttonText1, _validButton, new GUILayoutOption[] {GUILayout.Height (_validButton.normal.background.height * (Screen.width / 10) / _validButton.normal.background.width), GUILayout.MaxWidth (Screen.width / 10)}) && MEMenu.IsReady) {

									// Answers before closing, and closes through the
									// ClosePopupSafe coroutine like the timed close in Update.
									if(onAnswerAction!=null)
										onAnswerAction.Invoke(true);
									MEMenu.Instance.StartCoroutine(MEMenu.Instance.ClosePopupSafe(this,false));

									if(MESound.Instance.m_popUpSound != null)
		    							MESound.PlayOneShot(MESound.Instance.m_popUpSound, 1);
								}
	
							GUILayout.EndHorizontal ();
						}
				break;

			case MEPopupType.Confirm:
				GUILayout.BeginHorizontal(new GUILayoutOption[]{});
				// The back button on the left answers false and the valid button on the right
				// answers true, with a flexible space between them.
				GUIStyle _backButton = MEMenu.GUISkin.GetStyle("Back_Button") != null ? MEMenu.GUISkin.GetStyle("Back_Button") : MEMenu.GUISkin.button;
				if(type == MEPopupType.Confirm)
					if(GUILayout.Button(buttonText2, _backButton, new GUILayoutOption[]{GUILayout.Height(_backButton.normal.background.height*(Screen.width/10)/_backButton.normal.background.width),GUILayout.MaxWidth(Screen.width/10)}) && MEMenu.IsReady)
					{
						MEMenu.ClosePopup(this,false);
						onAnswerAction.Invoke(false);
					}

				GUILayout.FlexibleSpace();
				_validButton = MEMenu.GUISkin.GetStyle("ValidButton") != null ? MEMenu.GUISkin.GetStyle("ValidButton") : MEMenu.GUISkin.button;
				if(GUILayout.Button(buttonText1,_validButton , new GUILayoutOption[]{GUILayout.Height(_validButton.normal.background.height*(Screen.width/10)/_validButton.normal.background.width),GUILayout.MaxWidth(Screen.width/10)}) && MEMenu.IsReady)
				{
					MEMenu.ClosePopup(this,true);
					onAnswerAction.Invoke(true);
					if(MESound.Instance.m_popUpSound != null)
						MESound.PlayOneShot(MESound.Instance.m_popUpSound, 1);
				}
				GUILayout.EndHorizontal();
				break;

			case MEPopupType.Notif:
				break;

			case MEPopupType.Load:
				break;

			case MEPopupType.Ask:
				GUILayout.BeginHorizontal(new GUILayoutOption[]{});
				// An empty field keeps the valid button from acting; the cancel button is only
				// evaluated when the valid branch did not fire.
				if(GUILayout.Button(buttonText1, new GUILayoutOption[]{GUILayout.MaxHeight(Screen.height/8),GUILayout.MaxWidth(Screen.width/5)})
				   && m_field.Length > 0 && MEMenu.IsReady)
				{
					MEMenu.ClosePopup(this,true);
					onAnswerAction.Invoke(true);
					if(MESound.Instance.m_popUpSound != null)
						MESound.PlayOneShot(MESound.Instance.m_popUpSound, 1);
				}
				else if(GUILayout.Button(buttonText2, new GUILayoutOption[]{GUILayout.MaxHeight(Screen.height/8),GUILayout.MaxWidth(Screen.width/5)}) && MEMenu.IsReady)
				{
					MEMenu.ClosePopup(this,false);
					onAnswerAction.Invoke(false);
					if(MESound.Instance.m_popUpSound != null)
						MESound.PlayOneShot(MESound.Instance.m_popUpSound, 1);
				}
				GUILayout.EndHorizontal();
				break;
			case MEPopupType.Action:
				break;
			}

			// replace the skin for popup generation
			GUI.skin = MEMenu.GUISkin;
		}
	}
}
