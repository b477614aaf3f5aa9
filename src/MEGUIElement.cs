using UnityEngine;
using System.Collections.Generic;
using BulkyPix.Unity;

/****
 * Element de base des differents elements graphiques
 * 
 * 
 * Hiérarchie : MEPage > MEGUIElement
 * 
 * 
 * ****/

/****
 * Les actions des éléments GUIElements.
 * Chaque élément possède une liste d'actions qui contiennent des functions.
 * 
 * Il y a deux manières d'éxécuter ces actions:
 * -à l'aide du label
 * -à l'aide de GetValue() (pour les checkbox par exemple)
 * 
 * ***/

[System.Serializable]
public class MEGUIElement
{
	public	string			name 			= string.Empty;					//Le nom
	public	string			text 			= string.Empty;					//Le texte affiché
	public	string			dynamicText 	= string.Empty;					//Le texte dynamique (en fonction du language)
	public	bool			selected		= false;						//Pour les checkbox par exemple
	protected bool			m_activated		= false;						/*
																			 * utilisé avec les checkbox qui peuvent être automatiquement "activées" (voir GetValue() )
																			 * false : mettre à jour uniquement le checkbox
																			 * true  : désactiver automatique les checkbox 
																			 * */
	public	ELEMENT_TYPE_t type 			= ELEMENT_TYPE_t.BUTTON;		//Le type d'élément
	public Rect				rect 			= new Rect();					//Le Rectangle comprenant la position de l'élément
	public	List<MEAction>	actions		 	= new List<MEAction>();			//La liste des actions
	public	List<MEModifier>modifiers		= new List<MEModifier>();		//La liste des modifiers
	
	public	string			styleName		= string.Empty;					//Le nom du style
	public	GUIStyle		style;											//Le style : contient la balise de la texture
	public	string			selectboxListStyleName = string.Empty;			//Le nom du style de la SelectBox Box pour une element de type selectbox
	public	GUIStyle		selectboxListStyle;								//Le style de la SelectBox Box pour une element de type selectbox
	public	string			selectboxBoxStyleName = string.Empty;			//Le nom du style des elements affichés dans la selectbox pour une element de type selectbox
	public	GUIStyle		selectboxBoxStyle;								//Le style des elements affichés dans la selectbox pour une element de type selectbox
	[SerializeField]
	int						m_toggleGroup	= -1;							//groupe de bouton http://answers.unity3d.com/questions/15273/how-to-create-a-group-of-toggled-buttons.html
	public	int				selectedBoxIndex = 0;							//index de la selectbox (combobox) séléctionnée
	public	bool			selecteBoxCollapsed = true;						//Selectbox : indique si la selectbox (combobox) est déroulée
	public	string[]		selecteBoxList	= new string[0];				//Selectbox : la liste des labels associés à la selectbox (combobox)
	MEComboBox				m_comboBox;										//Selectbox : Combobox
	public	ELEMENT_STATE_t m_modifiersState= ELEMENT_STATE_t.ENABLED;		//Modifier Manager : état courant des modifiers
	
	public Component		targetComponent;								//Component : pour activer des pages par exemple
	public Texture			texture;										//Texture
	public Texture          subTexture;                                     // additional texture (use it to display a progress bar using the texture argument as a 100% progress)
	public bool				dropShadow = false;								//Drop Shadows applied to the Texture
	public List<Texture>	diapositives	= new List<Texture>();			//Diapositives : Les Textures en cas de diapo
	
	public	bool			m_enableText	= false;						//Image/Button/... : Affiche le texte sur l'image/bouton/...
	public  BUTTON_TYPE_t	btype 			= BUTTON_TYPE_t.CUSTOM_FUNCTION;	//Bouton : le type de bouton
	
	public	bool			m_tutoElement 	= false;						//Element utilisé pendant le tuto : L'élément s'affichera uniquement pendant le tuto et nécessitera d'interagir avec l'élément pour passer à la diap suivante

	public	bool			m_nextTutoTrigger=false;						//Element utilisé pendant le tuto : Permet de déclencher la diap suivante à partir de l'élément

	public TutoType			m_typeTuto		= TutoType.ALL;					//Element utilisé pendant le tuto :le type de tuto (voir TutoType)
	public int				m_tutoSlideNb	= -1;							//Element utilisé pendant le tuto : Positionne l'élément pendant la diap m_tutoSlideNb

	public bool				m_sneakingText	= false;						//Text : Affiche le texte de manière fluide
	public float			m_shiftingX 	= 0.0f;							//Text : pour le sneakingText (attention réinitialiser à 0)

	public bool				canScroll 		= false;						//Text : défile si le texte dépasse du rect
	protected bool			mustScroll		= false;						// le texte défile (ne pas modifier directement)
	public Vector2	scroll			= Vector2.zero;					//Text : vecteur de défilement (ne pas modifier directement)
	protected Rect			scrollRect	= new Rect();					//Text : rectangle de défilement (ne pas modifier directement)
	public float 			scrollSpeed		= 0f;							//Text : vitesse de défilement
	
	public MEElementFade	fade;											//Gère le fade lors de changement de page et desactivation/activation de modifier (voir MEPage.cs)
	public METween			tween;											//Interpolation (voir METween.cs)
	
	public AudioClip		soundOnClick;									//Son émis lors du click sur le bouton
	public MEGUIAlign		align;											//Allignement du bouton (voir MEUtilities.cs)
	public bool				hover			= false;						//Text : Héritage de l'ancien systeme, gère le hover (listes deroulantes comme dans Battlefield 3D principal)
	protected float			value;											/* Progressbar : progess bar value*/
	public Texture2D m_hoverBG;												//Text : Texture en cas de survol du Text (hover)
	protected TouchScreenKeyboard	m_keyboard = null;						// Textfield : le clavier de saisie déroulant sur iPhone/Android
	public int				maxLength 		= 100;							//Textfield : la longueur maximale (marche également pour les textarea et password field)

	public	bool			equalityForForm = false;						//Textfield : permet de vérifier que 2 textfield sont égaux (attention aux perfs : à ne pas utiliser sur des lobby à id dynamiques sinon N^2)
	public	bool			requiredFieldForm = false;						//Textfield : le textfield doit être rempli sinon l'envoit du formulaire du button ne marchera pas (* à droite du textfield)
	public	bool			showFieldFormRequired = false;					//Textfield : affiche l'étoile à droite du textfield en rouge
	public	bool			submitForm = true;								//Button : Active ou non les modifiers FORMSUCCESS et FORMERROR en fonction du retour du formulaire
	
	public MEGUIElement(string a_name, Rect a_rect = new Rect()) 
	{ 
		name = a_name;
		text = a_name; 
		rect = a_rect;
	}
	
	public MEGUIElement(MEGUIElement a_element = null) {
		if(a_element!=null) {
			name = a_element.name;
			text = a_element.text;
			dynamicText = a_element.dynamicText;
			maxLength = a_element.maxLength;
			selected = a_element.selected;
			type = a_element.type;
			btype = a_element.btype;
			targetComponent = a_element.targetComponent;
			texture = a_element.texture;
			subTexture = a_element.subTexture;
			dropShadow = a_element.dropShadow;
			m_enableText = a_element.m_enableText;
			m_tutoElement = a_element.m_tutoElement;
			m_nextTutoTrigger = a_element.m_nextTutoTrigger;
			m_tutoSlideNb = a_element.m_tutoSlideNb;
			m_typeTuto = a_element.m_typeTuto;
			m_sneakingText = a_element.m_sneakingText;
			
			rect = a_element.rect;
			actions = new List<MEAction> ();
			modifiers = new List<MEModifier> ();
			foreach (MEAction action in a_element.actions) {
				actions.Add (new MEAction (action));
			}
			foreach (MEModifier modifier in a_element.modifiers) {
				modifiers.Add (new MEModifier (modifier));
			}
			
			fade = a_element.fade;
			
			styleName = a_element.styleName;
			selectboxBoxStyleName = a_element.selectboxBoxStyleName;
			selectboxListStyleName = a_element.selectboxListStyleName;
			
			soundOnClick = a_element.soundOnClick;
			align = a_element.align;
			
			if (type == ELEMENT_TYPE_t.SELECTBOX) {
				m_comboBox = new MEComboBox ();
			}
			
			requiredFieldForm = a_element.requiredFieldForm;
			
			selecteBoxCollapsed = a_element.selecteBoxCollapsed;
			selectedBoxIndex = a_element.selectedBoxIndex;
			selecteBoxList = a_element.selecteBoxList;
			submitForm = a_element.submitForm;
		}
	}
	
	public	bool DisplayElement(Rect a_rect, bool a_editor = false, float a_fontRatio = 1.0f, bool a_disableForSelectBox = false) {
		bool ret = false;
		Color savedGuiColor = GUI.color;
		
		m_modifiersState = CheckModifiers();
		if(m_modifiersState == ELEMENT_STATE_t.DISABLED) {
			if (Application.isPlaying)
				return false;
			else
				GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,GUI.color.a*0.3f);
		}

		GUIStyle savedStyle = style;
		if (a_editor && style != null) {
			style = new GUIStyle(style);
			style.fontSize = (int)((float)style.fontSize * a_fontRatio);
		}
		
		Vector2 vWheel = Vector2.zero;
		
		if(m_modifiersState == ELEMENT_STATE_t.LOCKED) {
			GUI.color = new Color(0.6f,0.6f,0.6f);
		}
		
		switch (this.type) {
		case ELEMENT_TYPE_t.IMAGE :
			foreach(MEModifier modifier in modifiers) {
				if(modifier.mtype == MODIFIER_TYPE_t.ONGUI) {
					if(Event.current.type == EventType.Repaint)
						scrollRect = modifier.GetRectValue();
					else
						modifier.ExecuteMethod();
				}
			}
			if (a_rect.width != 0 && texture != null) {
				if(dropShadow) {
					DrawShadowGUI ();
				}
				GUI.DrawTexture(a_rect,texture);
				
				if(m_enableText) {
					if(style == null || style.name == string.Empty) {
						style = MEMenu.GUISkin.label;
					}
					GUI.Label(a_rect,GetDynamicTextValue(),style);
				}
			}
			break;
		case ELEMENT_TYPE_t.PROGRESS_BAR:
			if (!Application.isPlaying) {
				// test mode, we force the value to 1 ==> 100%
				value = 1.0f;
			}
			if (a_rect.width != 0 && texture != null) {
				MEGUIElement.DrawProgressBar(a_rect, this.texture, this.value, this.GetDynamicTextValue(), this.style, this.subTexture, this.dropShadow);
			}
			break;
		case ELEMENT_TYPE_t.DIAPOSITIVE :
			if (a_editor && a_rect.width != 0) {
				GUI.Box(a_rect,"Diapositive","Button");
				if(diapositives.Count > 0) {
					GUI.DrawTexture(a_rect,diapositives[0]);
				}
			}
			else {
				if(diapositives == null || diapositives.Count == 0) {
					break;
				}
				
				vWheel = GUI.BeginScrollView(a_rect,scroll,scrollRect,false,false);
				if(vWheel != scroll) {
					mustScroll = true;
				}
				
				int iTex = 0;
				foreach (Texture currentTexture in diapositives) {
					Rect r = new Rect(iTex*a_rect.width,0,a_rect.width,a_rect.height);
					GUI.DrawTexture(r,currentTexture);
					iTex ++;
				}
				
				GUI.EndScrollView();
				
				if (Event.current.isMouse && Event.current.type == EventType.MouseDrag
					&& MEInput.OldPointerInputs.position != Vector2.zero
					&& a_rect.Contains(MEInput.OldPointerInputs.position)) {
					scroll.x -= (MEInput.CurPointerInputs.position - MEInput.OldPointerInputs.position).x;
				}
				else if((mustScroll && !MEInput.IsMouseDown()) || (Event.current.isMouse && Event.current.type == EventType.MouseUp)) {
					scroll = vWheel;
					float slideX = (int)( scroll.x / a_rect.width) * a_rect.width;
					if(scroll.x % a_rect.width > 0.5f * a_rect.width) {
						slideX += a_rect.width;
					}
					tween = new METween(0.2f,scroll.x,slideX);
					mustScroll = false;
				}
				else if(tween != null) {
					scroll.x = tween.Value;
					if(tween.IsFinished) {
						tween = null;
					}
				}
				else {
					scroll = vWheel;
				}
			}
			break;
			
		case ELEMENT_TYPE_t.SCROLLING_SELECTBOX :
			if (this.selecteBoxList == null || this.selecteBoxList.Length == 0) {
				break;
			}
			this.scroll = GUI.BeginScrollView(a_rect, this.scroll, this.scrollRect);
			int itemIndex = 0;
			foreach (string str in this.selecteBoxList) {
				if (GUILayout.Toggle(itemIndex == this.selectedBoxIndex, str, this.style, new GUILayoutOption[1] {GUILayout.Width(this.scrollRect.width)}) && this.selectedBoxIndex != itemIndex && !this.mustScroll) {
					this.selectedBoxIndex = itemIndex;
					if (!GUIManager.IsScreenLocked) {
						foreach (MEAction memaction in this.actions) {
							memaction.ExecuteMethod();
						}						
					}
					float num = (this.scrollRect.height + 12f) * ((float) this.selectedBoxIndex / (float) this.selecteBoxList.Length) - a_rect.height * 0.5f;
					this.tween = new METween(0.2f, this.scroll.y, num);
				}
				++itemIndex;
			}
			if (Event.current.type == EventType.Repaint) {
				this.scrollRect = new Rect(0.0f, 0.0f, a_rect.width - 18f, GUILayoutUtility.GetLastRect().yMax);
			}
			GUI.EndScrollView();			
			if (Event.current.type == EventType.Repaint) {
				if (MEInput.IsMouseDown()
					&& MEInput.OldPointerInputs.position != Vector2.zero
					&& a_rect.Contains(MEInput.CurPointerInputs.guiPosition) && !GUIManager.IsScreenLocked) {
					this.scrollSpeed = MEInput.guiDelta.y;
					this.scroll.y += scrollSpeed;
					if (MEInput.guiDelta != Vector2.zero) {
						this.mustScroll = true;
					}
				}
				else if (this.scrollSpeed != 0f && !GUIManager.IsScreenLocked) {
					if (this.scrollSpeed > 0f)
						--this.scrollSpeed;
					else
						++this.scrollSpeed;
					this.scroll.y += scrollSpeed;
					this.mustScroll = true;
				}
				else if (!MEInput.IsMouseDown()) {
					this.mustScroll = false;
				}
			}
			if (this.tween != null) {
				this.scroll.y = this.tween.Value;
				this.mustScroll = true;
				if (this.tween.IsFinished) {
					this.tween = null;
					this.mustScroll = false;
				}
			}				
			break;
				
		case ELEMENT_TYPE_t.PAGELIST :
				if(targetComponent != null) {
					if(style==null) {
						style = new GUIStyle("button");
					}
					
					vWheel = GUI.BeginScrollView(a_rect,scroll,scrollRect);
					if(vWheel != scroll) {
						scroll = vWheel;
						mustScroll = true;
					}
					
					
					float posY = 0f;
					MEPage[] pageList = targetComponent.GetComponentsInChildren<MEPage>();
					float heightElement = scrollRect.height / (pageList.Length - 1);
					
					foreach(MEPage page in pageList) {
						if(page != targetComponent) {
							MEGUIElement elt = new MEGUIElement(page.GetPageTitle());
							elt.type = ELEMENT_TYPE_t.BUTTON;
							elt.btype = BUTTON_TYPE_t.GOTO_PAGE;
							elt.style = style;
							elt.Init(null);
							
							if(!GUIManager.IsScreenLocked) {
								if(elt.DisplayElement(new Rect(0f,posY,scrollRect.width,heightElement))) {
									if(!mustScroll) {
										GUIManager.GotoMenu(page);
									}
								}
							}
							posY += heightElement;
						}	
					}
					GUI.EndScrollView();
					
					if(Event.current.type == EventType.Repaint && MEInput.IsMouseDown()) {
						//Special drag for Android and iPhone
						if(a_rect.Contains(MEInput.CurPointerInputs.guiPosition)) {
							if(MEInput.guiDelta != Vector2.zero) {
								if(!GUIManager.IsScreenLocked) {
									scroll.y += MEInput.guiDelta.y;
									mustScroll = true;
								}
							}
						}
					}
					if(Event.current.type == EventType.Repaint && mustScroll && !MEInput.IsMouseDown()) {
						mustScroll = false;
					}
				}
				break;
				
		case ELEMENT_TYPE_t.TEXT:
			
			if(a_rect.width != 0) {
				if(mustScroll) {
					if(tween != null) {
						Rect scrollRectA = new Rect(0,0,a_rect.width + 18, a_rect.height);						
						
						GUI.BeginGroup (a_rect);
						scroll = GUI.BeginScrollView(scrollRectA,scroll,scrollRect, false, false);
						GUI.Label(scrollRect, GetDynamicTextValue(), style);
						GUI.EndScrollView();
						GUI.EndGroup ();
						scroll.y = tween.Value;
					
						
						if(tween.IsFinished) {
							tween = null;
							Active();
						}
					}
					else {
						scroll = GUI.BeginScrollView(a_rect,scroll,scrollRect, false, false);
						GUI.Label(scrollRect, GetDynamicTextValue(), style);
						GUI.EndScrollView();
						
						if(Event.current.isMouse) {
							if (MEInput.OldPointerInputs.position != Vector2.zero) {
								if (a_rect.Contains(MEInput.OldPointerInputs.guiPosition)) {
									scroll.y += MEInput.guiDelta.y;
								}
							}
						}
					}
				}
				else {
					if(m_sneakingText) {
						DisplaySneakingText(style);
					}
					else {
						GUI.Label(a_rect,GetDynamicTextValue(),style);
					}
				}
			}
			else {
				GUILayout.Label(GetDynamicTextValue(),style);
			}
			break;
		case ELEMENT_TYPE_t.TEXTFIELD :
			if(style==null)
				style = MEMenu.GUISkin.textField;
			if (a_editor) {
				GUI.Box(a_rect,dynamicText,style);
			}
			else {
				if ( a_disableForSelectBox  ) GUI.enabled = false;
				style.fixedHeight = style.CalcSize(new GUIContent(GetDynamicTextValue(true))).y ;
				{
				Rect textFieldRect = a_rect;
				textFieldRect.y -= ( style.fixedHeight - a_rect.height) / 2;
				
				string textFieldValue = GetDynamicTextValue(true);
				if(GUI.Button(textFieldRect,textFieldValue, style)) {
#if (UNITY_ANDROID || UNITY_IPHONE) && !UNITY_EDITOR
					if(m_keyboard == null && !GUIManager.IsScreenLocked){
						m_keyboard = TouchScreenKeyboard.Open(textFieldValue, TouchScreenKeyboardType.Default, false, false, false);
					}
#endif
				}

#if (UNITY_ANDROID || UNITY_IPHONE) && !UNITY_EDITOR
				if ( m_keyboard != null) {
					if ( m_keyboard.done || !m_keyboard.active) m_keyboard = null;
				}

				if ( m_keyboard != null) {
					if (m_keyboard.text != null) textFieldValue = m_keyboard.text;
					//for iOS6 -> werid on the TouchScreenKeyboard object but no sync between r/w
					if ( textFieldValue == null ) textFieldValue = GetDynamicTextValue(true);
					if (textFieldValue != null && textFieldValue.Length > maxLength) textFieldValue = textFieldValue.Substring(0, maxLength);
				}
#endif
				if ( a_disableForSelectBox  ) GUI.enabled = true;

				if(dynamicText.Equals(textFieldValue) == false) {
					dynamicText = textFieldValue;
					foreach(MEModifier m in modifiers) {
						if(m.mtype == MODIFIER_TYPE_t.TEXT && m.IsProperty) {
							m.SetValue(dynamicText);
						}
					}
				}
				}
			}
			
			if(requiredFieldForm) {
				Rect textFieldRequiredRect = a_rect;
				textFieldRequiredRect.x += textFieldRequiredRect.width;
				GUIStyle styleLabelStarRequired = new GUIStyle(MEMenu.GUISkin.label);
				if(showFieldFormRequired) {
					styleLabelStarRequired.normal.textColor = Color.red;
				}
				styleLabelStarRequired.alignment = TextAnchor.MiddleLeft;
				GUI.Label(textFieldRequiredRect,new GUIContent("*"),styleLabelStarRequired);
			}
			break;
		case ELEMENT_TYPE_t.PASSWORDFIELD :
			if(style==null)
				style = MEMenu.GUISkin.textField;
			if (a_editor) {
				GUI.Box(a_rect,dynamicText,style);
			}
			else {
				if ( a_disableForSelectBox  ) GUI.enabled = false;
				string passwordFieldValue = GetDynamicTextValue(true);
				style.fixedHeight = style.CalcSize(new GUIContent(GetDynamicTextValue(true))).y ;
				Rect passwordFieldRect = a_rect;
				passwordFieldRect.y -= ( style.fixedHeight - a_rect.height) / 2;

				if(GUI.Button(passwordFieldRect,new string('*', passwordFieldValue.Length), style)) {
#if (UNITY_ANDROID || UNITY_IPHONE) && !UNITY_EDITOR
					if(m_keyboard == null && !GUIManager.IsScreenLocked){
						m_keyboard = TouchScreenKeyboard.Open(passwordFieldValue, TouchScreenKeyboardType.Default, false, false, true);
					}
#endif
				}			

#if (UNITY_ANDROID || UNITY_IPHONE) && !UNITY_EDITOR
				if ( m_keyboard != null) {
					if ( m_keyboard.done || !m_keyboard.active) m_keyboard = null;
				}

				if ( m_keyboard != null) {
					if (m_keyboard.text != null) passwordFieldValue = m_keyboard.text;
					//for iOS6 -> werid on the TouchScreenKeyboard object but no sync between r/w
					if ( passwordFieldValue == null ) passwordFieldValue = GetDynamicTextValue(true);
					if (passwordFieldValue != null && passwordFieldValue.Length > maxLength) passwordFieldValue = passwordFieldValue.Substring(0, maxLength);
				}
#endif

				if ( a_disableForSelectBox  ) GUI.enabled = true;

				if(dynamicText.Equals(passwordFieldValue) == false) {
					dynamicText = passwordFieldValue;
					foreach(MEModifier m in modifiers) {
						if(m.mtype == MODIFIER_TYPE_t.TEXT && m.IsProperty) {
							m.SetValue(dynamicText);
						}
					}
				}
			}
			
			if(requiredFieldForm) {
				Rect textFieldRequiredRect = a_rect;
				textFieldRequiredRect.x += textFieldRequiredRect.width;
				GUIStyle styleLabelStarRequired = new GUIStyle(MEMenu.GUISkin.label);
				if(showFieldFormRequired) {
					styleLabelStarRequired.normal.textColor = Color.red;
				}
				GUI.Label(textFieldRequiredRect,new GUIContent("*"),styleLabelStarRequired);
			}
			break;
		case ELEMENT_TYPE_t.TEXTAREA :
			if(style==null)
				style = MEMenu.GUISkin.textArea;
			if (a_editor) {
				GUI.Box(a_rect,dynamicText,style);
			}
			else {
				if ( a_disableForSelectBox  ) GUI.enabled = false;
				string textareaValue = GUI.TextArea(a_rect,GetDynamicTextValue(),maxLength,style);
				if(textareaValue != dynamicText) {
					dynamicText = textareaValue;
					foreach(MEModifier m in modifiers) {
						if(m.mtype == MODIFIER_TYPE_t.TEXT && m.IsProperty) {
							m.SetValue(dynamicText);
						}
					}
				}
				if ( a_disableForSelectBox  ) GUI.enabled = true;
			}
			
			if(requiredFieldForm) {
				Rect textFieldRequiredRect = a_rect;
				textFieldRequiredRect.x += textFieldRequiredRect.width;
				textFieldRequiredRect.y = a_rect.y + a_rect.height / 2 - MEMenu.GUISkin.label.CalcHeight(new GUIContent("*"),20) / 2;
				GUIStyle styleLabelStarRequired = new GUIStyle(MEMenu.GUISkin.label);
				if(showFieldFormRequired) {
					styleLabelStarRequired.normal.textColor = Color.red;
				}
				GUI.Label(textFieldRequiredRect,new GUIContent("*"),styleLabelStarRequired);
			}
			break;
		case ELEMENT_TYPE_t.BUTTON :
			if (a_editor) {
				if(submitForm) {
					GUI.Box(a_rect,GetDynamicTextValue() + "\n(Submit)",style);
				}
				else {
					GUI.Box(a_rect,GetDynamicTextValue(),style);
				}
			}
			else {
				if ( a_disableForSelectBox  ) GUI.enabled = false;
				bool isActive = false;
				foreach(MEModifier m in modifiers) {
					if(m.mtype == MODIFIER_TYPE_t.ACTIVE) {
						isActive = true;
						break;
					}
				}
				
				if(!isActive) {
					if (a_rect.width != 0) {
						ret = GUI.Button(a_rect,GetDynamicTextValue(),style);
					}
					else {
						ret = GUILayout.Button(GetDynamicTextValue(),style);
					}
				}
				else {
					bool selectedBack = this.selected;
					if (a_rect.width != 0) {
						this.selected = GUI.Toggle(a_rect,m_activated,GetDynamicTextValue(),style);
					}
					else {
						this.selected = GUILayout.Toggle(m_activated,GetDynamicTextValue(),style);
					}
					
					ret = (this.selected && !(selectedBack == this.selected));
				}
				if ( a_disableForSelectBox  ) GUI.enabled = true;
				
				if(ret && m_modifiersState != ELEMENT_STATE_t.LOCKED && !MEMenu.IsPopUpActive()) {
					MESound.PlayOneShot(soundOnClick);
				}
			}
			break;
		case ELEMENT_TYPE_t.CHECKBOX :
			
			if (a_editor) {
				GUI.Box(a_rect,string.Empty,style);
			}
			else {
				bool selectedBack = this.selected;
				if (a_rect.width != 0) {
					this.selected = GUI.Toggle(a_rect,this.selected,GetDynamicTextValue(),style);
				}
				else {
					this.selected = GUILayout.Toggle(this.selected,GetDynamicTextValue(),style);
				}
				
				ret = (selectedBack != this.selected);
			}
			break;
			
			
		case ELEMENT_TYPE_t.SELECTBOX :
			if (a_editor) {
				GUI.Box(a_rect,string.Empty,style);
			}
			else {
				GUIContent[] popupContents = new GUIContent[selecteBoxList.Length];
				//Fixed array and translate the value (translate too much early -> the dynamic key are when initialized)
				for (int i=0;i<selecteBoxList.Length;i++) {
					popupContents[i] = new GUIContent(UTextManager.GetText("txt_"+selecteBoxList[i]));
				}

				if(selectedBoxIndex < popupContents.Length && m_comboBox != null) {
					selectedBoxIndex = m_comboBox.List (a_rect, new GUIContent(popupContents[selectedBoxIndex]), popupContents);
				}

				if(m_comboBox != null && m_comboBox.isClickedComboButton) {
					Active();
				}
			}
			break;
		case ELEMENT_TYPE_t.AUTO_SCROLLVIEW:
			GUIStyle gstyle = new GUIStyle(MEMenu.GUISkin.verticalScrollbar);
			GUILayout.BeginArea(a_rect);
			scroll = GUILayout.BeginScrollView(scroll, MEMenu.GUISkin.horizontalScrollbar, gstyle,GUILayout.Width(a_rect.width),GUILayout.Height(a_rect.height));
			foreach(MEModifier modifier in modifiers) {
				if(modifier.mtype == MODIFIER_TYPE_t.ONGUI) {
					if(Event.current.type == EventType.Repaint)
						scrollRect = modifier.GetRectValue();
					else
						modifier.ExecuteMethod();
				}
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();			
		
			if(Event.current.type == EventType.Repaint && MEInput.IsMouseDown()
				&& MEInput.OldPointerInputs.position != Vector2.zero
				&& a_rect.Contains(MEInput.OldPointerInputs.guiPosition)) {
				scrollSpeed = MEInput.guiDelta.y / 2f;
				scroll.y += scrollSpeed;
			}
			else if(scrollSpeed != 0f) {
				if(scrollSpeed > 0f)
					scrollSpeed -= 0.5f;
				else
					scrollSpeed += 0.5f;
				
				
				if(scrollSpeed > 0f && scrollSpeed < 1f)
					scrollSpeed = 0f;
				if(scrollSpeed < 0f && scrollSpeed > -1f)
					scrollSpeed = 0f;
				
				scroll.y += scrollSpeed;
			}
			break;
		}
		GUI.color = savedGuiColor;
		if (a_editor && savedStyle != null) {
			style = savedStyle;
		}
		if(!MEMenu.IsReady || m_modifiersState == ELEMENT_STATE_t.LOCKED) {
			ret = false;
		}
		return ret;
	}
	
	
	private string GetDynamicTextValue(bool a_forceUpdate = false) {
		//On retourne le texte dynamique (celui de l'xml sans les modifiers de texte) en résolvant la balise txt_ du texte
		string res = dynamicText;
		
		if(Application.isPlaying) {
			//Récupération des modifiers de texte pour la traduction si besoin
			MEModifier modifierText = modifiers.Find(delegate(MEModifier a_modifier)
	        {
				return a_modifier.mtype == MODIFIER_TYPE_t.TEXT;        
			});
			
			if(modifierText != null) {
				if(a_forceUpdate || modifierText.m_doNotRepeat) {
					if(modifierText.m_doNotRepeat && a_forceUpdate) {
						res += UTextManager.GetText("txt_"+modifierText.GetStringValue());
					}
				}
				else if( type == ELEMENT_TYPE_t.TEXTFIELD || type == ELEMENT_TYPE_t.PASSWORDFIELD || type == ELEMENT_TYPE_t.TEXTAREA) {
					res = modifierText.GetStringValue();
				}
				else {
					res += UTextManager.GetText("txt_"+modifierText.GetStringValue());
				}
			}
		}
		
		return res;
	}
	
	public void DisplaySneakingText(GUIStyle a_style) {
		if (Event.current.type == EventType.Repaint) {
			float offsetTextX = 0f;
			if(style.alignment == TextAnchor.MiddleCenter) {
				offsetTextX = rect.width / 2f;
			}
			
			m_shiftingX -= Time.deltaTime * 75f;
			GUI.BeginGroup(rect);
				GUI.Label(new Rect(m_shiftingX,0,rect.width,rect.height),GetDynamicTextValue(), style);
			GUI.EndGroup ();
			
			if(a_style.CalcSize(new GUIContent(GetDynamicTextValue())).x + m_shiftingX < -offsetTextX) {
				m_shiftingX = rect.x + rect.width - offsetTextX;
			}
		}
	}
	
	public bool Active() {
		if(MEMenu.pageActive.isForm) {
			bool success = true;
			//Si type == TEXTFIELD ? : pas de button
			
			if(type == ELEMENT_TYPE_t.BUTTON && MEMenu.pageActive.isForm && submitForm ) {
				success = MEMenu.pageActive.SubmitForm();
			}
			
			if(!success) {
				return false;
			}
		}
		
		
		if(type == ELEMENT_TYPE_t.CHECKBOX) {
			if(m_toggleGroup != -1) {
				foreach(MEGUIElement elt in MEMenu.pageActive.m_elementsList) {
					if(elt != this && elt.type ==  ELEMENT_TYPE_t.CHECKBOX && elt.toggleGroup == m_toggleGroup) {
						if(selected) {
							elt.selected = false;
						}
					}
				}
			}
		}

		if(!GUIManager.IsScreenLocked) {
			if(MEMenu.isTutoActive() && m_tutoElement) {
				if(MEMenu.isThisTutoSlide(m_typeTuto,m_tutoSlideNb)) {
					if(m_nextTutoTrigger) {
						MEMenu.RemoveCurrentPopup(true, true);
					}
				}
				else {
					return false;
				}
			}

		    foreach(MEAction action in actions) {
		        action.ExecuteMethod();
		    }
		}
		
		//need quick execution
		if(type == ELEMENT_TYPE_t.SELECTBOX) {
			MEMenu.LockInputs(0f);
		}
		return true;
	}
	
	
	//==========
	
	public void Init(MEPage a_preset) {
		if(a_preset!= null) {
			Rect tempRect = MEUtilities.ConvertRect(rect,MEUtilities.GetResolution(),MEMenu.m_safeFrame,align);
			if(tempRect.width>0)
				rect = tempRect;
		}

		if(styleName != string.Empty && MEMenu.GUISkin.FindStyle(styleName) != null) {
			style = MEMenu.GUISkin.GetStyle(styleName);
			if(style.fixedWidth > 0) {
				rect.width = style.fixedWidth;
				rect.height = style.fixedHeight;
			}
		}
		else {
			switch(type) {
			case ELEMENT_TYPE_t.TEXT :
				style = MEMenu.GUISkin.label;
				break;
			case ELEMENT_TYPE_t.SCROLLING_SELECTBOX:
				style = MEMenu.GUISkin.FindStyle("Scrolling Selectbox");
				if(style == null) {
					style = new GUIStyle(MEMenu.GUISkin.button);
				}
				break;
			case ELEMENT_TYPE_t.BUTTON :
				style = new GUIStyle(MEMenu.GUISkin.button);
				if(texture != null) {
					style.normal.background = (Texture2D)texture;
					style.border.bottom = 0;
					style.border.top = 0;
					style.border.left = 0;
					style.border.right = 0;
					style.active.background = (Texture2D)texture;
					style.hover.background = (Texture2D)texture;
				}
				break;
			case ELEMENT_TYPE_t.IMAGE :
				for(int i=0; i<modifiers.Count; i++) {
					if(modifiers[i].mtype == MODIFIER_TYPE_t.ONGUI) {
						modifiers[i].ResetParams();
						modifiers[i].AddParamValue(typeof(Rect),rect);
					}
				}
				break;
				
			case ELEMENT_TYPE_t.TEXTFIELD :
				style = MEMenu.GUISkin.textField;
				break;
			case ELEMENT_TYPE_t.PASSWORDFIELD :
				style = MEMenu.GUISkin.textField;
				break;
			case ELEMENT_TYPE_t.TEXTAREA :
				style = MEMenu.GUISkin.textArea;
				break;
			case ELEMENT_TYPE_t.CHECKBOX :
				style = MEMenu.GUISkin.toggle;
				break;
			case ELEMENT_TYPE_t.SELECTBOX :
				style = MEMenu.GUISkin.box;
				m_comboBox = new MEComboBox();
				break;
			case ELEMENT_TYPE_t.DIAPOSITIVE :
				scrollRect = new Rect(0,0,diapositives.Count * rect.width,rect.height-18);	
				break;
			case ELEMENT_TYPE_t.PAGELIST :
				if(targetComponent != null && style!=null) {
					scrollRect = new Rect(0f,0f,rect.width-16,0);
					MEPage[] pageList = targetComponent.GetComponentsInChildren<MEPage>();
					float maxHeightElement = 0f;
					foreach(MEPage page in pageList) {
						maxHeightElement = Mathf.Max(maxHeightElement,4*style.CalcHeight(new GUIContent(page.GetPageTitle()),scrollRect.width) + style.border.top + style.border.bottom + style.padding.top + style.padding.bottom + style.margin.top + style.margin.bottom);
					}
					scrollRect.height = maxHeightElement * (pageList.Length - 1);
				}
				break;
			}
		}
		
		if(type == ELEMENT_TYPE_t.SELECTBOX) {
			m_comboBox = new MEComboBox();
			m_comboBox.SetButtonStyle(style);
			m_comboBox.SetActions(actions);
			
			if(selectboxBoxStyleName != string.Empty && MEMenu.GUISkin.FindStyle(selectboxBoxStyleName) != null) {
				selectboxBoxStyle = MEMenu.GUISkin.GetStyle(selectboxBoxStyleName);
			}
			else {
				selectboxBoxStyle = MEMenu.GUISkin.box;
			}
			m_comboBox.SetBoxStyle(selectboxBoxStyle);
			
			if(selectboxListStyleName != string.Empty && MEMenu.GUISkin.FindStyle(selectboxListStyleName) != null) {
				selectboxListStyle = MEMenu.GUISkin.GetStyle(selectboxListStyleName);
			}
			else {
				selectboxListStyle = MEMenu.GUISkin.box;
			}
			
			m_comboBox.SetListStyle(selectboxListStyle);
		}
		
		
		dynamicText = UTextManager.GetText("txt_"+text);
		dynamicText = GetDynamicTextValue(true);
		if(dynamicText != string.Empty) {
			dynamicText = "\0" + dynamicText;
		}
		
		switch(type) {
		case ELEMENT_TYPE_t.TEXT:
			if((canScroll && style.CalcHeight(new GUIContent(dynamicText),rect.width)>rect.height + style.margin.top + style.margin.bottom) || scrollSpeed != 0 ) {
				mustScroll = true;
				scrollRect = rect;
				scrollRect.width -= 16;
				scrollRect.height = style.CalcHeight(new GUIContent(dynamicText),scrollRect.width);

				if(scrollSpeed != 0)
					ComputeAutoScroll();
			}
			break;
			
		case ELEMENT_TYPE_t.AUTO_SCROLLVIEW :
			for(int i=0; i<modifiers.Count; i++) {
				if(modifiers[i].mtype == MODIFIER_TYPE_t.ONGUI) {
					scrollRect.Set(0f,0f,rect.width-18,rect.height);
					modifiers[i].ResetParams();
					modifiers[i].AddParamValue(typeof(Rect),rect);
				}
			}
			break;
		}
	}
	
	public void Reinit() {
		switch(type) {
		case ELEMENT_TYPE_t.TEXT:
			if(scrollSpeed != 0) {
				scrollRect.height -= rect.height*2;
				ComputeAutoScroll();
			}
			break;
		case ELEMENT_TYPE_t.SCROLLING_SELECTBOX :
			break;
		}
	}
	
	
	public void ReinitLanguage() {
		switch(type) {
		case ELEMENT_TYPE_t.TEXT:
			if(scrollSpeed != 0) {
				scrollRect.height -= rect.height*2;
				ComputeAutoScroll();
			}
			break;
		case ELEMENT_TYPE_t.SCROLLING_SELECTBOX :
			break;
		}

		if(styleName != string.Empty && MEMenu.GUISkin.FindStyle(styleName) != null) {
			style = MEMenu.GUISkin.GetStyle(styleName);
			if(style.fixedWidth > 0) {
				rect.width = style.fixedWidth;
				rect.height = style.fixedHeight;
			}
		}
		else {
			switch(type) {
			case ELEMENT_TYPE_t.TEXT :
				style = MEMenu.GUISkin.label;
				break;
			case ELEMENT_TYPE_t.SCROLLING_SELECTBOX:
				style = MEMenu.GUISkin.FindStyle("Scrolling Selectbox");
				if(style == null) {
					style = new GUIStyle(MEMenu.GUISkin.button);
				}
				break;
			case ELEMENT_TYPE_t.BUTTON :
				style = new GUIStyle(MEMenu.GUISkin.button);
				if(texture != null) {
					style.normal.background = (Texture2D)texture;
					style.border.bottom = 0;
					style.border.top = 0;
					style.border.left = 0;
					style.border.right = 0;
					style.active.background = (Texture2D)texture;
					style.hover.background = (Texture2D)texture;
				}
				break;
			case ELEMENT_TYPE_t.IMAGE :
				break;
				
			case ELEMENT_TYPE_t.TEXTFIELD :
				style = MEMenu.GUISkin.textField;
				break;
			case ELEMENT_TYPE_t.PASSWORDFIELD :
				style = MEMenu.GUISkin.textField;
				break;
			case ELEMENT_TYPE_t.TEXTAREA :
				style = MEMenu.GUISkin.textArea;
				break;
			case ELEMENT_TYPE_t.CHECKBOX :
				style = MEMenu.GUISkin.toggle;
				break;
			case ELEMENT_TYPE_t.SELECTBOX :
				style = MEMenu.GUISkin.box;
				m_comboBox = new MEComboBox();
				break;
			case ELEMENT_TYPE_t.DIAPOSITIVE :
				scrollRect = new Rect(0,0,diapositives.Count * rect.width,rect.height-18);	
				break;
			case ELEMENT_TYPE_t.PAGELIST :
				if(targetComponent != null && style!=null) {
					scrollRect = new Rect(0f,0f,rect.width-16,0);
					MEPage[] pageList = targetComponent.GetComponentsInChildren<MEPage>();
					float maxHeightElement = 0f;
					foreach(MEPage page in pageList) {
						maxHeightElement = Mathf.Max(maxHeightElement,4*style.CalcHeight(new GUIContent(page.GetPageTitle()),scrollRect.width) + style.border.top + style.border.bottom + style.padding.top + style.padding.bottom + style.margin.top + style.margin.bottom);
					}
					scrollRect.height = maxHeightElement * (pageList.Length - 1);
				}
				break;
			}
		}
		
		if(type == ELEMENT_TYPE_t.SELECTBOX) {
			m_comboBox = new MEComboBox();
			m_comboBox.SetButtonStyle(style);
			m_comboBox.SetActions(actions);
			
			if(selectboxBoxStyleName != string.Empty && MEMenu.GUISkin.FindStyle(selectboxBoxStyleName) != null) {
				selectboxBoxStyle = MEMenu.GUISkin.GetStyle(selectboxBoxStyleName);
			}
			else {
				selectboxBoxStyle = MEMenu.GUISkin.box;
			}
			m_comboBox.SetBoxStyle(selectboxBoxStyle);
			
			if(selectboxListStyleName != string.Empty && MEMenu.GUISkin.FindStyle(selectboxListStyleName) != null) {
				selectboxListStyle = MEMenu.GUISkin.GetStyle(selectboxListStyleName);
			}
			else {
				selectboxListStyle = MEMenu.GUISkin.box;
			}
			
			m_comboBox.SetListStyle(selectboxListStyle);
		}
		
		
		dynamicText = UTextManager.GetText("txt_"+text);
		dynamicText = GetDynamicTextValue(true);
		if(dynamicText != string.Empty) {
			dynamicText = "\0" + dynamicText;
		}
		
		switch(type) {
		case ELEMENT_TYPE_t.TEXT:
			if((canScroll && style.CalcHeight(new GUIContent(dynamicText),rect.width)>rect.height + style.margin.top + style.margin.bottom) || scrollSpeed != 0 ) {
				mustScroll = true;
				scrollRect = rect;
				scrollRect.width -= 16;
				scrollRect.height = style.CalcHeight(new GUIContent(dynamicText),scrollRect.width);
				
				if(scrollSpeed != 0)
					ComputeAutoScroll();
			}
			break;
			
		default:
			break;
		}
	}
	
	
	
	public bool enabledHover {
		get {
			return (style.hover.background != null);
		}
		
		set {
			if(value) {
				if(style.hover.background == null) {
					style.hover.background = m_hoverBG;
					m_hoverBG = null;
				}
			}
			else {
				if(style.hover.background != null) {
					m_hoverBG = style.hover.background;
					style.hover.background = null;
				}
			}
	    }
	}
	
	protected void ComputeAutoScroll() {
		if(scrollSpeed > 0f) {
			tween = new METween(scrollRect.height / scrollSpeed,0f,scrollRect.height + rect.height);
		}
		else {
			tween = new METween(scrollRect.height / Mathf.Abs(scrollSpeed),scrollRect.height + rect.height, 0f);
			scroll.y = scrollRect.height;
		}
		
		scrollRect.height += rect.height*2;
	}
	
	
	private ELEMENT_STATE_t CheckModifiers() {
		ELEMENT_STATE_t modifierEnabledMethod = ELEMENT_STATE_t.ENABLED;
		ELEMENT_STATE_t modifierDisabledMethod = ELEMENT_STATE_t.ENABLED;

		foreach(MEModifier m in modifiers) {
			switch(m.mtype) {
			case MODIFIER_TYPE_t.ENABLE :
				if(m.GetBoolValue() == false)
					modifierDisabledMethod = ELEMENT_STATE_t.DISABLED;
				break;
			case MODIFIER_TYPE_t.DISABLE :
				if(m.GetBoolValue() == true)
					modifierEnabledMethod = ELEMENT_STATE_t.DISABLED;
				break;
			case MODIFIER_TYPE_t.LOCKED :
				if(m.GetBoolValue() == false && modifierEnabledMethod == ELEMENT_STATE_t.ENABLED) {
					modifierEnabledMethod = ELEMENT_STATE_t.LOCKED;
				}
				break;
			case MODIFIER_TYPE_t.TEXTURE:
				texture = m.GetObjectValue() as Texture;
				break;
			case MODIFIER_TYPE_t.LIST_SELECTION_VALUES:
				int temp = m.GetIntValue();
				
				if(temp != selectedBoxIndex) {
					mustScroll = true;
					selectedBoxIndex = temp;

					{
						float heightElement = style.CalcHeight(new GUIContent(dynamicText),rect.width);
						float newY = (heightElement+12) * selectedBoxIndex - rect.height * 0.6f ;

						tween = new METween(0.2f,scroll.y,newY);
					}
				}
				if(m_comboBox != null)
					m_comboBox.SetSelectedItemIndex(selectedBoxIndex);
				break;
			case MODIFIER_TYPE_t.LIST_VALUES:
				List<string> listValues = m.GetListValuesReturned();
				if(listValues != null) selecteBoxList = listValues.ToArray();
				break;
			case MODIFIER_TYPE_t.ACTIVE :
				m_activated = m.GetBoolValue();
				break;
			case MODIFIER_TYPE_t.STYLE :
				style = m.GetStyleValue();
				break;
			case MODIFIER_TYPE_t.NUMERIC_VALUE:
				value = m.GetFloatValue();
				break;
			default :
				break;
			}
		
		}

		if(modifierEnabledMethod == ELEMENT_STATE_t.ENABLED && modifierDisabledMethod != ELEMENT_STATE_t.ENABLED) {
			modifierEnabledMethod = modifierDisabledMethod;
		}
		
		return modifierEnabledMethod;//wanted to return modifierDisabledMethod but modifierEnabledMethod is correct if it's ENABLED/DISABLED (1 element)
	}
	
	public void DrawShadowGUI() {
		Rect shadow = new Rect(rect.x + 3, rect.y + 3, rect.width, rect.height);
		Color normalColor = GUI.color;
		GUI.color = new Color(0, 0, 0, 0.3f);
		
		GUI.DrawTexture(shadow, texture);
		
		GUI.color = normalColor;
	}
	
	public int getRealSelectedIndexOnComboBox() {
		if(m_comboBox != null) {
			return m_comboBox.GetSelectedItemIndex();
		}
		else {
			return selectedBoxIndex;
		}
	}
	
	public int toggleGroup {
		get { return m_toggleGroup; }
		set { m_toggleGroup = value; }
	}
	
	public bool isSelectecBoxOpened {
		get {
			if(m_comboBox != null) {
				return m_comboBox.isClickedComboButton;
			}
			return false;
		}
	}
	
	/**
	 * a_textura : the main texture will be displayed on progress (50% default 100% progress)
	 * a_subTexture : mandatory if you pass the dropShadow argument : mask to replace the main texture (used to apply a shadow to the texture as the shadow value in a text)
	 * a_progress : progress in percentage
	 * a_dropShadow : if true, you need to specify a mask as a subtexture
	 * */
	public static void DrawProgressBar(Rect a_rect, Texture texture, float a_progress, string a_text, GUIStyle a_style, Texture a_subTexture = null, bool a_dropShadow = false)
	{
		if (a_style == null) {
			a_style = MEMenu.GUISkin.label;
		}
		GUI.Box(a_rect, string.Empty, a_style);

		if (a_style != null) {
			if (a_subTexture != null) {
				if(a_dropShadow) {
					Rect shadow = new Rect(a_rect.x + Screen.width / 180f , a_rect.y + Screen.height / 120f, a_rect.width, a_rect.height);
					Color normalColor = GUI.color;
					GUI.color = new Color(0, 0, 0, 0.4f);
					GUI.DrawTexture(shadow, texture);
					GUI.color = normalColor;	
				}
				
				Graphics.DrawTexture (a_rect, (Texture2D)a_subTexture, new Rect (0f, 0f, 1f, 1f), 0, 0, 0, 0, GUI.color*0.5f);	
			}

			// Progress bar
			Rect rectBis = new Rect (a_rect.x, a_rect.y, Mathf.Min(a_progress, 1.0f) * a_rect.width, a_rect.height);
			Graphics.DrawTexture (rectBis, (Texture2D)texture, new Rect (0f, 0f, Mathf.Max(0f, Mathf.Min(1.0f, a_progress)), 1f), 0, 0, 0, 0, GUI.color*0.5f);
		}

		// label
		GUIContent content = new GUIContent(a_text);
		Vector2 size = MEMenu.GUISkin.label.CalcSize(content); 
		Rect rectlabel = new Rect(a_rect.x + a_rect.width / 2 - size.x / 2, a_rect.y + 1, size.x, a_rect.height - 2);
		// shadow
		Color savedColor = MEMenu.GUISkin.label.normal.textColor;
		MEMenu.GUISkin.label.normal.textColor = Color.white;
		GUI.Label(rectlabel, content, MEMenu.GUISkin.label);
		MEMenu.GUISkin.label.normal.textColor = savedColor;
		// text
		rectlabel.x += 1;
		GUI.Label(rectlabel, content, MEMenu.GUISkin.GetStyle("progressBar"));
	}	
}
