using UnityEngine;

/// <summary>
/// This class manage the text edition (add and remove character) and the display of the input area. This class also deals with input issues making the display required.
/// It handles both display and description. This script use MExplode.
/// </summary>
public class GUITextEditor : MonoBehaviour 
{
	BulkyPix.Unity.UMovieClipText m_clipText = null;
	TextMesh m_TextMesh = null;
	
	Utils.StringHolder m_textHolder = null;
	string m_defaultText = string.Empty;
	int m_textMaxLength = -1;
	
	bool m_isTextEdition = false;
	
	bool m_isBlinking = false;
	float m_blinkTimer = 0;
	float m_timerUnderscore = 0.5f; // underscore timer

    bool m_isPasswordMod = false;
	
	TouchScreenKeyboard m_keyboard = null;
	/// <summary>
	/// True once the keyboard text has been copied back; guards against copying it twice when
	/// editing ends.
	/// </summary>
	bool m_keyboardTextApplied = true;
	
	
	public void EnableTextEdition(bool _enable = true)
	{
		m_isTextEdition = _enable;
		if(m_isTextEdition)
		{
		    // The holder text is passed in as both the initial text and the placeholder; the
		    // holder must be set before editing is enabled.
		    m_keyboard = TouchScreenKeyboard.Open(m_textHolder.str, TouchScreenKeyboardType.Default, false, false, m_isPasswordMod, false, m_textHolder.str);
		    m_keyboardTextApplied = false;
		}
		else if(!m_keyboardTextApplied)
		{
		    m_textHolder.str = m_keyboard.text;
			RefreshTextDisplayed();
			m_keyboardTextApplied = true;
		}
		RefreshTextDisplayed();
	}

    public void SetPasswordMod(bool _isPasswordMod)
    {
		m_isPasswordMod = _isPasswordMod;
		RefreshTextDisplayed();
    }
	
	public void SetClipText(BulkyPix.Unity.UMovieClipText _clipText)
	{
		m_clipText = _clipText;
		
		if(m_clipText != null)
		{
			m_TextMesh = m_clipText.GetComponent<TextMesh>();
		}
		else
		{
			m_TextMesh = null;
		}
		RefreshTextDisplayed();
	}
	
	public void SetTextHolder(Utils.StringHolder _textHolder)
	{
		m_textHolder = _textHolder;
		RefreshTextDisplayed();
	}

	public void SetDefaultText(string _defaultText)
	{
		m_defaultText = _defaultText;
		RefreshTextDisplayed();
	}
	
	public void RefreshTextDisplayed()
	{
		if(m_textHolder != null)
		{
			SetTextDisplayed(m_textHolder.str);
		}
		else
		{
			SetTextDisplayed(string.Empty);
		}
	}
	
	/// <summary>
	/// Defines the max length of the text that can be typed. There is no max if the value is -1
	/// </summary>
	/// <param name='_textMaxLength'>
	/// Text max length.
	/// </param>
	public void SetTextMaxLength(int _textMaxLength)
	{
		m_textMaxLength = _textMaxLength;
	}
	
	public void SetTextDisplayed(string _text)
	{
		bool isDefaultText = false;
		
		// We set the text to draw
		if(_text == string.Empty && !m_isTextEdition)
		{
			_text = m_defaultText;
		}
		else if(m_isPasswordMod)
		{
            int i;
            // Masking keeps the length: "abc" shows as "***".
            int x = _text.Length;
            _text = string.Empty;

            // draw * instead of the typed text
            for (i = 0; i < x; i++)
            {
                _text += "*";
            }
        }
		// draw the underscore at the end of the text
		if(m_isTextEdition == true)
		{
			if(m_isBlinking == true)
			{
				_text += "|";
			}
			else
			{
				_text += " ";
			}
		}
		
		// we apply the text to the MexplodeText
		if(m_clipText != null)
		{
            m_clipText.SetText(_text);
        }
	}
	
	public string GetTextDisplayed()
	{
		return m_textHolder != null ? m_textHolder.str : string.Empty;
	}
	
	// Update is called once per frame
	void Update() 
	{
		if(m_isTextEdition)
		{
			// A negative maximum means no limit; longer keyboard text is cut back on the keyboard
			// itself, so the user sees the cut.
			if((m_keyboard != null) && (m_textMaxLength >= 0) && (m_keyboard.text.Length > m_textMaxLength))
			{
				m_keyboard.text = m_keyboard.text.Substring(0, m_textMaxLength);
			}
			Blinking();
			m_textHolder.str = m_keyboard.text;
			SetTextDisplayed(m_textHolder.str);
			// Editing ends when the keyboard closes; its last text is already in the holder, so it
			// is marked applied.
			if(!(m_keyboard != null) || (m_keyboard.active == false))
			{
				m_keyboardTextApplied = true;
				m_isTextEdition = false;
				RefreshTextDisplayed();
			}
		}
	}
	
	/// <summary>
	/// Blinkings the underscore of the text currently displayed
	/// </summary>
	void Blinking()
	{
		m_blinkTimer += Time.deltaTime;
		// Toggles the cursor every 0.5 s, but only when the clip has a TextMesh; the timer resets
		// regardless.
		if(m_blinkTimer > m_timerUnderscore)
		{
			if(m_TextMesh != null) 
			{
				if(m_isBlinking == true)
				{
					m_isBlinking = false;
				}
				else 
				{
					m_isBlinking = true;
				}
				RefreshTextDisplayed();
			}
			m_blinkTimer = 0;
		}
	}
	
	/// <summary>
	/// Removes the last char that has been displayed
	/// </summary>
	void RemoveLastCharDisplayed()
	{
		if(m_TextMesh != null) 
		{
			string newTextDisplayed = m_TextMesh.text;
			newTextDisplayed = newTextDisplayed.Substring(0, newTextDisplayed.Length - 1);
			// final text displayed.
			m_clipText.SetText(newTextDisplayed);
		}
	}
	
}
