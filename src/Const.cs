using UnityEngine;
using System;

	/// <summary>
	/// Class regroupping all game setting we shouldn't have to change them in game.
	/// </summary>
public class Const
{
	/// <summary>
	/// Display the PACK IN GAME.
	/// </summary>
	public const bool HACK_PACK = false;

	/// <summary>
	/// Hide the shop option for packs
	/// </summary>
	public const bool HACK_HIDE_INAPP_MENU = false;

	/// <summary>
	/// Always level up skills
	/// </summary>
	public const bool HACK_ALWAYS_SKILL_ON_LEVEL = false;

	/// <summary>
	/// Improve player money
	/// </summary>
	public const bool HACK_MONEY = false;

	public const bool HACK_EVOLUTION = false;

	/// <summary>
	/// Display the chat send button
	/// </summary>
	public const bool HACK_CHAT_WITH_ME = false;

	public const int HACK_EVOLUTION_LEVEL = 15;

	public const Category HACK_EVOLUTION_CATAGORY = Category.ROOSTER;

	public enum LANGUAGE{FR, DE, EN, ES, IT ,PT ,JA ,RU ,ZH ,KO, NL};

	/// <summary>
	/// The languages Data.
	/// </summary>
	public static LANGUAGE[] languagesArr = new LANGUAGE[] {LANGUAGE.FR, LANGUAGE.DE, LANGUAGE.EN, LANGUAGE.ES, LANGUAGE.IT, LANGUAGE.PT, LANGUAGE.JA, LANGUAGE.RU, LANGUAGE.ZH, LANGUAGE.KO, LANGUAGE.NL};
	/// <summary>
	/// These arrays line up by index with languagesArr, so a language must be added at the same
	/// position in all four.
	/// </summary>
	public static string[] languages = new string[]{"Francais", "Allemand", "Anglais", "Espagnol", "Italien", "Portugais", "Japonais", "Russe", "Chinois", "Coreen", "Neerlandais"};
	public static string[] languagesDiminutif = new string[]{"fr", "de", "en", "es", "it", "pt", "ja", "ru", "zh", "ko", "nl"};
	public static string[] unityLanguages = new string[]{"French", "German", "English", "Spanish", "Italian", "Portuguese", "Japanese", "Russian", "Chinese", "Korean", "Dutch"};

	/// <summary>
	/// The current language.
	/// </summary>
	public static LANGUAGE CURRENT_LANG = LANGUAGE.FR;

	/// <summary>
	/// The maximum length of a chicken name.
	/// </summary>
	public static int CHICKEN_NAME_MAX_LENGTH = 11;

	/// <summary>
	/// The version of the game.
	/// </summary>
	public const string CHICKEN_VERSION = "1.0.21";

	#region String tag
	/// <summary>
	/// The tag of the scene.
	/// </summary>
	public const string BEScene_TAG = "Scene";

	/// <summary>
	/// The name of the Engine.
	/// </summary>
	public const string BEEngine_NAME = "BulkyEngine";

	/// <summary>
	/// The name of the scene.
	/// </summary>
	public const string BEScene_NAME = "BEScene";

	/// <summary>
	/// The name of the menu.
	/// </summary>
	public const string BEMenu_NAME = "BEMenu";

	/// <summary>
	///  The name of the popup
	/// </summary>
	public const string BEPopup_NAME = "BEPopup";

	/// <summary>
	/// The name of the Hud
	/// </summary>
	public const string BEHud_NAME = "BEHud";

	/// <summary>
	/// The name of the loading.
	/// </summary>
	public const string BELoading_NAME = "BELoading";

	public const string TRANSPARENT_SHADER = "Unlit/Transparent";
	#endregion

	#region Movieclip Texte Constant
	public const bool DEFAULT_TEXT_OUTLINE = false;
	public const float DEFAULT_TEXT_OUTLINE_RATIO = 1.0f;
	public const float DEFAULT_SMALLTEXT_OUTLINE_RATIO = 3.0f;
	public static readonly Color DEFAULT_TEXT_OUTLINE_COLOR = Color.black;
	#endregion

	#region IP Localize.
	/// <summary>
	/// The address of local.
	/// </summary>
	public static readonly string LOCAL_ADRESS = "file:///" + Application.dataPath + "/../05_ResourcesServer/";
	public static readonly string RESOURCE_LOCAL = Application.dataPath + "/../ResourceLocal/";

	/// <summary>
	/// The address for the webserver.
	/// </summary>
	public static string BASE_STATIC_URL = "http://TODO/";

	/// <summary>
	/// The address of the static resources on the webserver.
	/// </summary>
	public static string WEB_ADRESS
	{
		get
		{
			string address = BASE_STATIC_URL;
			// A trailing slash is added only if it is missing, so the base URL works with or
			// without one.
			if(!address.EndsWith("/"))
			{
				address += "/";
			}
			return address + "static/resources/";
		}
	}

	/// <summary>
	/// The DEV server URL
	/// </summary>
	public const string SERVER_URL_DEV = "http://dev.chickenfighters.example";

	/// <summary>
	/// The PP server URL
	/// </summary>
	public const string SERVER_URL_PP = "http://pp.chickenfighters.example";

	/// <summary>
	/// The PROD server URL
	/// </summary>
	public const string SERVER_URL_PROD = "https://chickenfighters.example";

	/// <summary>
	/// The FACEBOOK API CALL
	/// </summary>
	public const string FACEBOOK_ASK_FRIEND = "inviteFriendsOnFacebook";
	
	/// <summary>
	/// The Facebook APP name DEV
	/// </summary>
	public const string FACEBOOK_APPNAME_DEV = "apps.facebook.com/chickenfightersdev";

	/// <summary>
	/// The Facebook APP name PP
	/// </summary>
	public const string FACEBOOK_APPNAME_PP = "apps.facebook.com/chickenfighterspp";

	/// <summary>
	/// The Facebook APP name PROD
	/// </summary>
	public const string FACEBOOK_APPNAME_PROD = "apps.facebook.com/chickenfighters";

	/// <summary>
	/// The Facebook APP id DEV
	/// </summary>
	public const string FACEBOOK_APPID_DEV = "YOUR_FACEBOOK_APP_ID_DEV";

	/// <summary>
	/// The Facebook APP id PP
	/// </summary>
	public const string FACEBOOK_APPID_PP = "YOUR_FACEBOOK_APP_ID_PP";

	/// <summary>
	/// The Facebook APP id PROD
	/// </summary>
	public const string FACEBOOK_APPID_PROD = "YOUR_FACEBOOK_APP_ID_PROD";
	
	/// <summary>
	/// The Facebook APP namespace DEV
	/// </summary>
	public const string FACEBOOK_NAMESPACE_DEV = "chickenfightersdev";

	/// <summary>
	/// The Facebook APP namespace PP
	/// </summary>
	public const string FACEBOOK_NAMESPACE_PP = "chickenfighterspp";

	/// <summary>
	/// The Facebook APP namespace PROD
	/// </summary>
	public const string FACEBOOK_NAMESPACE_PROD = "chicken-fighters";
	
	/// <summary>
	/// The Facebook APP permissions we need
	/// </summary>
	public const string FACEBOOK_PERMISSIONS = "email,publish_actions,publish_stream";
	
	/// <summary>
	/// The S3 URL DEV
	/// </summary>
	public const string S3_URL_DEV = "chickenfighters.example/dev";

	/// <summary>
	/// The S3 URL PP
	/// </summary>
	public const string S3_URL_PP = "chickenfighters.example/pp";
	
	/// <summary>
	/// The S3 URL PROD
	/// </summary>
	public const string S3_URL_PROD = "chickenfighters.example/prod";
	
	/// <summary>
	/// The relative path for the server command.
	/// </summary>
	public const string SERVER_PATH_COMMAND = "/command.php";

	/// <summary>
	/// The relative path to the server Opengraph post on gifting.
	/// </summary>
	public const string SERVER_PATH_OPENGRAH = "/fbcredits/opengraph";

	#endregion

	#region sound
	public const bool PLAY_SOUNDS = true;
	#endregion
	#region json decoding
	/// <summary>
	/// Ignore the dataobject with a wrong class
	/// </summary>
	public const bool CATCHING = false;
	#endregion
	/// <summary>
	/// Indicates if the device is connected to a newtwork to request resources on the server
	/// </summary>
	public const bool NETWORK_AVAILABLE = false;
	
	public const float WAIT_BEFORE_DELETE = 30;
	public const int NB_RETR_LOAD = 5;
	public const float TIME_MAX_SOUND_DOWNLOAD = 0.2f;
	
	public const string ASSET_BUNDLE_EXTENSION = ".unity3d";
	public const string ASSETS_RESOURCES_PATH = "Models/1024x768/";
	
	#region Model
	public const string CHICKEN_PATH = "chicken/";
	public const string CHICKEN_EGG = "CLIP_mc_oeuf";
	public const string CHICKEN_YOUNG = "POULET_POUSSIN_mc_poussin_anims";
	public const string CHICKEN_TEENAGER = "POULET_ADO_CLIP_mc_poulet_ado";
	public const string CHICKEN_ADULT = "POULET_ADULTE_mc_rooster_anims";
	#endregion
	#region FX
	public const string FX_PATH = "fx/";
	/// <summary>
	/// This resolves to "Models/1024x768/fx/fx_root".
	/// </summary>
	public const string FX_ROOT = ASSETS_RESOURCES_PATH + FX_PATH + "fx_root";
	public const string FX_FEATHER_EXPLOSION = ASSETS_RESOURCES_PATH + FX_PATH + "CLIP_mc_explosion_plumes";
	public const string FX_BONUS = ASSETS_RESOURCES_PATH + FX_PATH + "CLIP_mc_fx_bonus";
	public const string FX_SHIELD = ASSETS_RESOURCES_PATH + FX_PATH + "CLIP_mc_fx_impact_ps_cucul_prefab";
	public const string FX_DISARM = ASSETS_RESOURCES_PATH + FX_PATH + "CLIP_mc_fx_etourdissement_forme_anim";
	public const string FX_BONUS_TXT = "mc_txt_fx_bonus";
	#endregion
	
	#region Scale
	public const string RESSOURCE_SERVER = "05_ResourcesServer/";
	#endregion

	/// <summary>
	/// The name of the bulky camera
	/// </summary>
	public const string BULKY_CAMERA_TAG = "BulkyCamera";

	#region ! Autorisation Fonctionnalité
	public const bool CAN_STORE_LOCALY = false;
	#endregion

	#region ! Satic file
	public const string DIR_ASSET_PLATEFORM_AUDIO = "web_960x640/";

	/// <summary>
	/// Const strings are concatenated at compile time, so this path reads "audio/web_960x640/".
	/// </summary>
	public const string PATH_SOUND = "audio/" + Const.DIR_ASSET_PLATEFORM_AUDIO;
	public const string PATH_MUSIC = PATH_SOUND + "musics/";
	public const string PATH_SFX = PATH_SOUND + "sounds/";
	public const string PREFIX_LOCAL = "file:///";
	#endregion

	#region !Stat
	public const int START_MONEY = 500;
	
	public const int STAT_MAX = 100;
	
	public const int ENERGY_MAX = 10;
	public const int ENERGY_MAX_FREE = 10;
	public const int FOOD_MAX = 100;
	public const int FOOD_MAX_FREE = 6;
	
	public const int WEIGHT_MIN = 10;
	public const int WEIGHT_MAX = 3000;
	
	public const int PLUMAGE_MIN = 0;
	public const int PLUMAGE_MAX = 300;

	public const int HP_MIN = 10;

	public const int RESURRECT_COST = 200;
	#endregion

	#region Evolution related parameters
	public const int WEIGHT_CATEGORY_STEP = 1000; // gr
	public const int WEIGHT_CATEGORY_STEP_ROOSTER = 600; // gr
	public const int WEIGHT_LOSS_ON_CONNECT = -300; // gr
	public const float PLUMAGE_INFLUENCE = 0.2f;
	public const float WEIGHT_INFLUANCE = 0f;
	public const float FOOD_INFLUANCE = 0.1f;
	/// <summary>
	/// There is one entry per evolution stage index, and the first two stages get no boost.
	/// </summary>
	public static readonly int[] boostEvolutionHP = new int[] { 0, 0, 10, 20};
	public static readonly int[] boostEvolutionStrength = new int[] {0, 0, 5, 10};
	public static readonly int[] boostEvolutionSpeed = new int[] {0, 0, 5, 10};
	public static readonly int[] boostEvolutionStamina = new int[] {0, 0, 5, 10};
	public static readonly int[] boostEvolutionIntelligence = new int[] {0, 0, 5, 10};
	public static readonly int[] boostEvolutionAgility = new int[] {0, 0, 5, 10};
	#endregion
    #region Train
	public const int PRICE_TRAIN_PHYSICS = 50;
	public const int PRICE_TRAIN_INTELLIGENCE = 50;

	/// <summary>
	/// The physical training boosts fatigue and speed, the same stats the running minigame raises.
	/// </summary>
	public static readonly ChickenStat[] PHYSIC_BOOST = new ChickenStat[] {ChickenStat.fatigue, ChickenStat.speed};
	public static readonly ChickenStat[] MIND_BOOST = new ChickenStat[] {ChickenStat.moral, ChickenStat.intelligence};
	#endregion
	#region RewardsEnergy

	public const ChickenStat StatEnergy = ChickenStat.fatigue;
	
	public const int matchCostMulti = 1;
	public const int matchCostDeath = 1;
	public const int matchCostDefault = 1;
	#endregion	
	#region Rewards
	public static readonly int[] matchRewardMultiLoss = {matchCostMulti,  75,  0};
	/// <summary>
	/// A win pays twice the loss entry's first value. The second and third values are set
	/// separately.
	/// </summary>
	public static readonly int[] matchRewardMulti = {matchRewardMultiLoss[0] * 2,  150,  0};
	public static readonly int[] matchRewardMultiLevelDiff = {1,  30,  0};
	
	public static readonly int[] matchRewardDeathLoss = {0,  0,  0};
	public static readonly int[] matchRewardDeath = {matchCostDeath * 10,  300,  2};
	public static readonly int[] matchRewardDeathLevelDiff = {matchCostDeath * 5,  100,  1};

	public static readonly int[] matchRewardDefaultLoss = {matchCostDefault, 50,  0 };
	/// <summary>
	/// The default win's first value is derived from the loss entry, so changing matchCostDefault
	/// also scales the win.
	/// </summary>
	public static readonly int[] matchRewardDefault = {matchRewardDefaultLoss[0] * 2,  100,  0};
	public static readonly int[] matchRewardDefaultLevelDiff = {matchCostDefault,  25,  0};
	
	public const float FOOD_LOSS_PERCENT_MAX = 0.2f;
	public const int MATCH_REWARD_LEVEL_DIFF_MAX = 2;
	#endregion
	#region Purchases
	public const string PACK_SLOT_KEYWORD = "SLOT";
	public const string PACK_FEATHER_KEYWORD = "FEATHER";
	public const string PACK_EGG_KEYWORD = "EGG";
	public const string PACK_BUNDLE_KEYWORD = "BUNDLE";
	public const string PACK_STARTER_KEYWORD = "STARTER";
	public const string PACK_CHINESE_KEYWORD = "CHINESE";
	public const string PACK_XP_KEYWORD = "XP";
	public const string PACK_ABILITY_KEYWORD = "ABILITY";
	public const string PACK_FACTOR_KEYWORD = "FACTOR";
	public const char PACK_SEPARATOR = '_';
	#endregion
	#region Reactivity check
	/// <summary>
	/// Both daily tables have seven entries, with index 0 giving nothing. Callers must keep their
	/// index within 0..6.
	/// </summary>
	public static readonly int[] DAILY_FEATHER_GAIN = new int[] 	{0, 10, 20, 30, 40, 50, 60};
	public static readonly int[] DAILY_EGG_GAIN = new int[]		 	{0, 1, 2, 3, 4, 5, 6};
	#endregion
	#region LevelUp
	public const float LEVELUP_SKILL_PROBA = 0.15f;
	public const float LEVELUP_INTEL_BONUS_MAX = 0.7f;
	public const int LEVELUP_INTEL_BONUS_HALF = 50;
	#endregion
	#region BOT Calculation reduction
	public const int BOT_SKILL_REDUCTION_LEVEL_MAX = 5;
	public const float BOT_SKILL_REDUCTION_PERCENT = 0.85f;
	#endregion
	#region Server errors
	public const string SERVER_ERROR_NOT_ENOUGH_ENERGY = "not_enough_energy";
	#endregion
    #region BOT
    public static readonly string[] BOT_NAME_TAB = new string[] {
    "Nugget","Piou","Paulo","Chikita","Rocky","Eggman"
    ,"MacChicky","El Pollo","The Yolk","IronBeak","DeathWing"
    ,"Gallus","Sparrow","Crow","DoodleDoo","ThanksGiver"
    ,"Roberto","Mike","Little","Ondori","Colombo"
    ,"Poulopo","Billy","Donald","CotCot","Tandoori"
    ,"Masala","Goose","Wing","Cali","MrChick"
    ,"Pablo","S. Seagull","Coco20","Tomaru","Onagadori"
    ,"IC 2944","Run","Pilon"};
	#endregion
}
