/*
 * Scene-wide engine component that starts the other subsystems and drives them each frame. In play
 * mode Awake initialises input, locale and the movie player and records platform and resolution;
 * Start checks the network, starts sound and refreshes the resolution; Update polls input and
 * advances the movie; OnGUI forwards to the movie. Static accessors give the instance, the main
 * camera's MEView and the screen size. The other public methods wrap movie, data, sound, input and
 * log calls, mostly returning strings.
 */
using UnityEngine;




//! MEngine 
[RequireComponent(typeof(MELocale))]
[ExecuteInEditMode]
public class MEngine : MonoBehaviour
{

    private static MEView m_view;   //! ref vers view

    /// <summary>
    /// Passed to MELocale.Init in Awake; AUTO picks the system language.
    /// </summary>
    public LANGUAGES m_language;

    public bool m_isGUIOnly;

    public string m_projectName = string.Empty; // ! Name of project 
    public enum ServerEnv { PROD, PP, DEV }
    public ServerEnv m_ServerEnv = ServerEnv.DEV;
    public bool m_internetIsRequired;

    protected  MEConsole m_console;
    protected MEMovie m_movie;

    protected static  MEDeviceType m_deviceType;

    public float m_fixedPhysicsUpdateTime = 10;

    //! Singleton pattern
    private static MEngine m_instance = null; 

    private static Vector2 m_resolution;


    public static string PROJECT_NAME { get { return Instance.m_projectName; } }

    public string getServerUrl()
    {
        // Chosen by m_ServerEnv, DEV unless set otherwise; the default branch only answers an enum
        // value outside the three names.
        switch (m_ServerEnv)
        {
            case ServerEnv.DEV:
                return "http://dev.game-server.example/command.php";
            case ServerEnv.PP:
                return "http://pp.game-server.example/command.php";
            case ServerEnv.PROD:
                return "https://game-server.example/command.php";
            default:
                return string.Empty;
        }

    }

    public static MEDeviceType DeviceType { get { return m_deviceType; } }

    //! Get de la vue principale
    public static MEView View
    {
        get
        {
            // Resolved lazily from Camera.main; with no main camera it returns null and retries on
            // the next call.
            if (m_view == null)
            {
                //! la view du main
                Camera c = Camera.main;
                if (c != null)
                {
                    // If MEView was missing, it is added here and kept in m_view.
                    m_view = Camera.main.GetComponent<MEView>();
                    if (m_view == null)
                        m_view = Camera.main.gameObject.AddComponent<MEView>();
                }
            }
            return m_view;
        }
    }

    //! retourne l'espace physique de l'écran
    public static Vector2 Resolution
    {
        get { return m_resolution; }
    }

    //! de menière identique on a l'espace de l'écran, avec 0;0 coordonnées en bas à gauche de l'écran
    public static Rect ScreenSpace
    {
        get
        {
            return new Rect(0, 0, m_resolution.x, m_resolution.y);
        }
    }

    //! Singleton design
    public static MEngine Instance
    {
        get
        {
            if (m_instance == null)
            {
                // Only searched when nothing is stored; OnEnable assigns the enabled component
                // directly.
                m_instance = FindObjectOfType(typeof(MEngine)) as MEngine;
            }

            return m_instance;
        }
    }
    void OnEnable()
    {
        if (gameObject.GetComponent<MELocale>() == null)
            gameObject.AddComponent<MELocale>();

        m_instance = this;
    }

    void Awake()
    {
        // Keeps this object across scene loads.
        DontDestroyOnLoad(this);

        if (name != "MEngine")
        {
            Debug.LogWarning("MEngine has a bad name : " + name);
            name = "MEngine";
        }

        // ExecuteInEditMode also runs Awake in the editor, so subsystems start only in play mode.
        if (Application.isPlaying)
        {
            // MEInput.Init reads MEngine.View, so a main camera should exist before this point or
            // input runs without a view.
            MEInput.Init();

            MELocale.Init(m_language);

            //! init du movie engine
            m_movie = MEMovie.Instance;

            // Platforms not listed here are recorded as Unknow.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    m_deviceType = MEDeviceType.iOs;
                    break;

                case RuntimePlatform.Android:
                    m_deviceType = MEDeviceType.Android;
                    break;

                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.LinuxPlayer:
                    m_deviceType = MEDeviceType.PC;
                    break;

                case RuntimePlatform.OSXPlayer:
                    m_deviceType = MEDeviceType.MAC;
                    break;

                case RuntimePlatform.WindowsWebPlayer:
                case RuntimePlatform.OSXWebPlayer:
                    m_deviceType = MEDeviceType.WebBrowser;
                    break;
                default:
                    m_deviceType = MEDeviceType.Unknow; break;
            }

            m_resolution = MEUtilities.GetResolution();


        }
    }
	void Start()
	{
        // The popup is shown but start-up carries on without the network.
        if(m_internetIsRequired &&  Application.internetReachability == NetworkReachability.NotReachable)
        {
            MEMenu.AddPopup(BulkyPix.Unity.UTextManager.GetText("txt__networkError"), BulkyPix.Unity.UTextManager.GetText("txt__noNetwork"), MEPopupType.Alert, null, (MEAction)null);
        }

        if (m_isGUIOnly && Application.isPlaying)
            Camera.main.enabled = false;

        MESound.Instance.Init();

        if ( m_resolution != MEUtilities.GetResolution() )
        {

        }

        
        // Read again here, after Awake, so ScreenSpace reflects the size seen at Start.
        m_resolution = MEUtilities.GetResolution();
	}

	void Update()
	{
        // MEInput.Update runs once per frame; later calls in the same frame, such as through
        // CurPointerInputs, return at once.
        MEInput.Update();

        if(m_movie != null)
            m_movie.Update();

    }

	void OnGUI()
	{
		if(m_movie != null)
		{
			// A full-screen movie sets the menu's hide flag for this frame before the movie draws.
			if(m_movie.isFullScreen)
				MEMenu.m_hideThisFrame = true;

			m_movie.OnGUI();	
		}
    }
    public static bool isValid
    {
       get
        {
            if ((MEngine.Instance == null))
                return false;
            return true;
        }
    }
    public void PlayVideo(string a_fileName)
    {
        // Goes through Instance, whose m_movie is set only by Awake in play mode.
        Instance.m_movie.Play(a_fileName,true,true,true);
    
    }
    public string GetCurrentVideoFilename()
    {
        if (Instance.m_movie != null)
            return m_movie.FileName;
        return "empty";
    }
    public string GetFilesListInDir(string a_directory)
    {
       string files = string.Empty;
       // Each name is followed by a newline, so two files give "a\nb\n" and an empty directory
       // gives an empty string.
       foreach (string s in MEData.GetFilesInDirectory(a_directory, string.Empty))
       {
           files += s + "\n";
       }

       return files;
    }

    public string GetStreamingAssetsFiles()
    {
        string files = string.Empty;
        foreach (string s in MEData.GetFilesInDirectory(string.Empty, Application.streamingAssetsPath))
        {
            files += s + "\n";
        }

        return files;
    }
    public void PlaySound(string a_fileName)
    {
        MESound.PlayFromString(a_fileName);
    }
    public string GetMovieStatus()
    {
        if (m_movie != null)
            return m_movie.Status.ToString();
        // Returns null when no movie exists, unlike GetCurrentVideoFilename which returns "empty".
        return null;
    }
    public string GetInputFocus()
    {
        MEObject obj = MEInput.Instance.GetFocusedElement();
        // Returns the text "null", not a null reference, when nothing has focus.
        if (obj == null)
            return "null";

        return obj.name;

    }

    public void LogAction(string a_action, string a_value,bool a_logToServer=false)
    {
        MELogs.Log(a_action, a_value);
    }
}
