/*
 * Keeps the current language and loads Unity resources for it. Init fixes the language once,
 * turning AUTO into the system language; GetLocaleResource then tries the name with a language
 * suffix and falls back to the plain name. Until Init runs, the language stays FR.
 */
using UnityEngine;

public class MELocale : UnityEngine.MonoBehaviour
{
    public const LANGUAGES DefaultLanguage = LANGUAGES.FR;

    public static string[] LangNames = new string[] { "auto", "fr", "en", "de", "es", "it", "Korean", "Simplified Chinese", "Japanese", "Russian", "pt", "Dutch" };

	private static LANGUAGES m_lang = LANGUAGES.FR;
	
	public static LANGUAGES Language { get { return m_lang; } }
	
	public static void Init( LANGUAGES a_lang )
	{
		// Only AUTO is resolved here; any explicit language is stored as given.
		if(a_lang == LANGUAGES.AUTO)
		{
			switch(Application.systemLanguage)
			{
			case SystemLanguage.French:
				a_lang = LANGUAGES.FR;
				break;
			case SystemLanguage.German:
				a_lang = LANGUAGES.DE;
				break;
			case SystemLanguage.English:
				a_lang = LANGUAGES.EN;
				break;
			case SystemLanguage.Spanish:
				a_lang = LANGUAGES.ES;
				break;
			case SystemLanguage.Italian:
				a_lang = LANGUAGES.IT;
				break;
            case SystemLanguage.Korean:
                a_lang = LANGUAGES.KOR;
                break;
            case SystemLanguage.Chinese:
                a_lang = LANGUAGES.CHI;
                break;
            case SystemLanguage.Japanese:
                a_lang = LANGUAGES.JAP;
                break;
            case SystemLanguage.Russian:
                a_lang = LANGUAGES.RUS;
                break;
            case SystemLanguage.Portuguese:
                a_lang = LANGUAGES.PT;
                break;
            case SystemLanguage.Dutch:
                a_lang = LANGUAGES.DUT;
                break;
			// Any system language not listed above ends as FR.
			default :
				a_lang = LANGUAGES.FR; //Forcing at DefaultLanguage;
				break;
			}
		}

		m_lang =a_lang;
	}

    public static T GetLocaleResource<T>(string a_filename) where T : UnityEngine.Object
    {
        T result = null;

        // IsSubclassOf excludes the type itself, so a call with T exactly UnityEngine.Object logs
        // this error and returns null.
        if (!typeof(T).IsSubclassOf(typeof(Object)))
        {
            Debug.LogError("The specified type (" + typeof(T).ToString() + ")cannot be assign to an object.");
            return result;
        }

        // The suffix is the enum name: file "intro" with language DE tries "intro_DE" first, then
        // "intro".
        string full_filename = a_filename + "_" + m_lang.ToString();

        result = (T)Resources.Load(full_filename, typeof(T));

        if (result == null)
        {
            result = (T)Resources.Load(a_filename, typeof(T));
        }

        if (result == null) Debug.LogWarning("NOT FOUND "+a_filename);

        return result;

    }

    public static T GetLocaleResource<T>(T a_resource) where T : UnityEngine.Object
    {
        return GetLocaleResource<T>(a_resource.name);
    }

    /// <summary>
    /// Looks up a localized clip by the given clip's name and hands back the given clip when no
    /// resource is found.
    /// </summary>
    public static AudioClip GetLocalizedAudioClip(AudioClip a_audioclip)
    {
        AudioClip clip = GetLocaleResource<AudioClip>(a_audioclip.name);

        if (clip != null)
        {
            return clip;
        }

        return a_audioclip;
    }
}
