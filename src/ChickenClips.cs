/*
 * Builds and manages animated chicken display objects. InitClips finds body parts, accessory
 * anchor dummies, per-state animation clips and color-tagged elements under the root UMovieClip,
 * then hides the dummies. Static helpers create instances from ChickenClipsProvider prefabs and
 * recycle them through one BEPool per category plus one shared head-only pool, so GetChickenClips
 * and Release must see the same category and headOnly values. The Attach methods put
 * ChickenClipAccessory objects on the dummies for a given frame and record their color elements.
 * SetColor merges those recorded elements into the base color lists before tinting, so accessories
 * attached after InitClips are tinted on the next SetColor call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChickenClips : MonoBehaviour
{
    // const
    public const int CATEGORY_COUNT = 4;
    private const int MAX_CHICKEN_CLIPS = 5;
    private const int MAX_CHICKEN_CLIPS_PER_CATEGORY = 2; // NOTE : MAX_CHICKEN_CLIPS / CATEGORY_COUNT = 1.25
    /// <summary>
    /// Capacity of the single head-only pool, which every category shares, unlike the per-category
    /// pools sized by MAX_CHICKEN_CLIPS_PER_CATEGORY.
    /// </summary>
    private const int MAX_CHICKEN_CLIPS_HEADONLY = 6;
        
    public static int ANIM_FPS = 30;
    /// <summary>
    /// Four attacks, matching the four entries of ATTACK_HIT_FRAME and the four attack clips
    /// ATTACK_HAND through ATTACK_WEAPON_03.
    /// </summary>
    public static int NB_ATTACK = 4;
    
    /// <summary>
    /// One frame number per attack, indexed 0 to NB_ATTACK - 1. Converted with ANIM_FPS, frame 20
    /// is 20 / 30 ≈ 0.67 s. The array is public, static and mutable, so any caller can change these
    /// values for every chicken.
    /// </summary>
    public static int[] ATTACK_HIT_FRAME = new int[] { 10, 20, 13, 8 };

    /// <summary>
    /// InitClips reads CLIP_TAG[i] for every i below NB_STATE and stores the result in states[i],
    /// so NB_STATE (19) must stay last and equal to the length of CLIP_TAG and ANIMATIONS.
    /// </summary>
    public enum STATE
    {
        // NOTE : Must be the same order as in ChickenClips.ANIMATIONS
        STAND = 0,
        RUN,
        JUMP,
        VICTORY,
        HIT_OBSTACLE,
        STAND_FIGHT,
        ATTACK_HAND,
        ATTACK_WEAPON_01,
        ATTACK_WEAPON_02,
        ATTACK_WEAPON_03,
        DEFEAT,
        BLOCK,
        DEATH,
        DRAW_WEAPON,
        STAND_HEAD,
        JUMP_OBSTACLE_BEGIN,
        JUMP_OBSTACLE_MIDDLE,
        JUMP_OBSTACLE_END,
        DRINK_POTION,
        
        NB_STATE
    };
    
    // NOTE : Keep consistence with the enum STATE
    public static readonly string[] CLIP_TAG = new string[]
    {
        "mc_anim_stand",
        "mc_anim_course",
        "mc_anim_saut",
        "mc_anim_victoire",
        "mc_anim_rate_obstacle",
        "mc_anim_stand_fight",
        "mc_anim_attaque_01",
        "mc_anim_attaque_02",
        "mc_anim_attaque_03",
        "mc_anim_attaque_04",
        "mc_anim_defaite",
        "mc_anim_pare",
        "mc_anim_mort",
        "mc_anim_degaine_arme",
        "mc_anim_stand_head",
        "mc_anim_saut_obstacle_debut",
        "mc_anim_saut_obstacle_milieu",
        "mc_anim_saut_obstacle_fin",
        "mc_anim_bois_potion"
    };
    // NOTE : Keep consistence with the enum STATE
    public static readonly string[] ANIMATIONS = new string[]
    {
        "animation_stand",
        "animation_course",
        "animation_saut",
        "animation_victoire",
        "animation_rate_obstacle",
        "animation_stand_fight",
        "animation_attaque_01",
        "animation_attaque_02",
        "animation_attaque_03",
        "animation_attaque_04",
        "animation_defaite",
        "animation_pare",
        "animation_mort",
        "animation_degaine_arme",
        "animation_stand_head",
        "animation_saut_obstacle_debut",
        "animation_saut_obstacle_milieu",
        "animation_saut_obstacle_fin",
        "animation_bois_potion"
    };

    /// <summary>
    /// Five color slot tags. Each index is the _type value SetColor takes, and the ColorElement
    /// values Body..Eye map to indexes 0..4. The Attach methods pass COLORTAGS[0..3] so that armor,
    /// comb, wattle and feet colors land in the matching slot.
    /// </summary>
    public static readonly string[] COLORTAGS = new string[] {
        "col01",
        "col02",
        "col03",
        "col04",
        "col05"
    };

    /// <summary>
    /// All three head-only tags hold the same string, so CreateNewChickenObject searches for the
    /// same child whichever of TEEN, YOUNG or ROOSTER is asked for.
    /// </summary>
    public static readonly string MC_TEEN_HEAD_ONLY = "mc_anim_stand_head";
    public static readonly string MC_YOUNG_HEAD_ONLY = "mc_anim_stand_head";
	public static readonly string MC_ROOSTER_HEAD_ONLY = "mc_anim_stand_head";
    public static readonly string STATE_HEAD_ONLY = "animation_stand_head";
    
    public static readonly string MC_WEAPON = "mc_weapon";
    public static readonly string MC_HELMET = "mc_casques";
    
    public static readonly string MC_BODY_YOUNG = "mc_poulet_young_body";
    public static readonly string MC_ARM_YOUNG_R = "mc_avantbras_r_young";
    public static readonly string MC_ARM_YOUNG_L = "mc_avantbras_l_young";
    public static readonly string MC_SHOULDER_YOUNG_L = "mc_epaule_l_young";
    public static readonly string MC_SHOULDER_YOUNG_R = "mc_epaule_r_young";
    public static readonly string MC_BEARD_TEEN = "mc_wattle_ado";
    public static readonly string MC_PAWS_YOUNG_L = "mc_foot_02";
    public static readonly string MC_PAWS_YOUNG_R = "mc_foot_03";
    public static readonly string MC_PAWS_YOUNG_M = "mc_foot_01";
    
    public static readonly string MC_BODY_ADULT = "mc_poulet_adult_body";
    public static readonly string MC_ARM_ADULT_R = "mc_avantbras_r_adult";
    public static readonly string MC_ARM_ADULT_L = "mc_avantbras_l_adult";
    public static readonly string MC_SHOULDER_ADULT_L = "mc_epaule_l_adult";
    public static readonly string MC_SHOULDER_ADULT_R = "mc_epaule_r_adult";
    public static readonly string MC_HAIR_ADULT = "mc_comb_adult";
    public static readonly string MC_BEARD_ADULT = "mc_wattle_adult";
    public static readonly string MC_PAWS_ADULT_L = "mc_foot_02";
    public static readonly string MC_PAWS_ADULT_R = "mc_foot_03";
    public static readonly string MC_PAWS_ADULT_M = "mc_foot_01";

    public static readonly string MC_FX_ATTACK = "fx_attaque";
    public static readonly string MC_FX_FIRE = "mc_feu";

    public enum ColorElement
    {
        Body,
        Comb,
        Wattle,
        Feet,
        Eye
    };

    public enum AttachAccessory
    {
        Helmet,
        ArmorBody,
        ArmorShoulderL,
        ArmorShoulderR,
        ArmorArmL,
        ArmorArmR,
        Comb,
        Wattle,
        FeetL,
        FeetR,
        FeetM,

        _Count
    };

    private static readonly string GAMEOBJECT_HEADS = "HEADS";
    private static readonly AttachAccessory[] ATTACH_ARMOR_ITEMS = new AttachAccessory[] {
        AttachAccessory.ArmorBody,
        AttachAccessory.ArmorShoulderL,
        AttachAccessory.ArmorShoulderR,
        AttachAccessory.ArmorArmL,
        AttachAccessory.ArmorArmR,
    };

    private static readonly AttachAccessory[] ATTACH_COMB_ITEMS = new AttachAccessory[]
    {
        AttachAccessory.Comb,
    };

    private static readonly AttachAccessory[] ATTACH_WATTLE_ITEMS = new AttachAccessory[]
    {
        AttachAccessory.Wattle,
    };

    private static readonly AttachAccessory[] ATTACH_FEET_ITEMS = new AttachAccessory[]
    {
        AttachAccessory.FeetL,
        AttachAccessory.FeetR,
        AttachAccessory.FeetM
    };

    // categories of accessories affected by the pooling limitation
    private static readonly string[] REDUCE_POOL_CATEGORIES = new string[]
    {  Category.YOUNG.ToString(), Category.TEEN.ToString(), Category.ROOSTER.ToString() };

    /// Number of chickens in use
    private static int m_nChickenClipsInUse = 0;
    /// <summary>
    /// Pools are created lazily, on the first GetPoolChickenClips call, and this flag makes that
    /// creation happen once per process.
    /// </summary>
    private static int m_nChickenClipsHeadOnlyInUse = 0;
    private static bool m_bInitPools = false;
    // keep a ChickenClips for each category defined
    private static BEPool<ChickenClips>[] m_poolChickenCategories = new BEPool<ChickenClips>[CATEGORY_COUNT];
    // have a special pool for heads
    private static BEPool<ChickenClips> m_poolHeads = new BEPool<ChickenClips>(MAX_CHICKEN_CLIPS_HEADONLY);
    
    /// <summary>
    /// Taken from this GameObject in InitClips. Every tag search below goes through it, so
    /// InitClips must run before any Attach or SetColor call.
    /// </summary>
    public BulkyPix.Unity.UMovieClip rootClip;
    public BulkyPix.Unity.UMovieClipBase[] weapon;
    public BulkyPix.Unity.UMovieClipBase[] bodyArmor;
    public BulkyPix.Unity.UMovieClipBase[] armLArmor;
    public BulkyPix.Unity.UMovieClipBase[] shoulderLArmor;
    public BulkyPix.Unity.UMovieClipBase[] armRArmor;
    public BulkyPix.Unity.UMovieClipBase[] shoulderRArmor;
    public BulkyPix.Unity.UMovieClipBase[] rightFoot;
    public BulkyPix.Unity.UMovieClipBase[] leftFoot;
    public BulkyPix.Unity.UMovieClipBase[] middleFoot;
    public BulkyPix.Unity.UMovieClipBase[] helmet;
    public BulkyPix.Unity.UMovieClipBase[] hairs;
    public BulkyPix.Unity.UMovieClipBase[] beard;
    public BulkyPix.Unity.UMovieClipBase[] fxFight;
    public BulkyPix.Unity.UMovieClipBase[] fxFire;
    /// <summary>
    /// Index is (int)STATE. Entries stay null for head-only and EGG chickens, and also where the
    /// tagged child is not a UMovieClip.
    /// </summary>
    public BulkyPix.Unity.UMovieClip[] states = new BulkyPix.Unity.UMovieClip[(int)STATE.NB_STATE];
    // states of attached items for each index AttachAccessory
    private ChickenClipAccessory[][] m_ccaAttachedItems = new ChickenClipAccessory[(int)AttachAccessory._Count][];
    /// <summary>
    /// Per attachment slot, the color elements found on the attached accessories. It is null after
    /// a detach and empty when the slot was attached with no color tag, as helmets are.
    /// </summary>
    private BulkyPix.Unity.UMovieClipElement[][] m_colorAttachedItems = new BulkyPix.Unity.UMovieClipElement[(int)AttachAccessory._Count][];
    /// <summary>
    /// Frame last attached per slot. -1 means nothing is attached. AttachAccessories skips all work
    /// when asked for the frame already recorded.
    /// </summary>
    private int[] m_nFrameAttachedItems = new int[(int)AttachAccessory._Count];
    /// <summary>
    /// Lists SetColor actually tints, one per COLORTAGS index. After InitClips each entry is the
    /// same list object as the matching colorsMcTabNoAttach entry. AppendAttachedColorElems
    /// replaces them with copies so the base lists are never extended.
    /// </summary>
    public List<BulkyPix.Unity.UMovieClipElement>[] colorsMcTab;
    /// <summary>
    /// Color elements of the chicken's own body, found once in InitClips. These are the base that
    /// attached elements are appended to.
    /// </summary>
    public List<BulkyPix.Unity.UMovieClipElement>[] colorsMcTabNoAttach;

    /// <summary>
    /// Set by InitClips. Release uses it with category to choose the pool, so neither may change
    /// while the instance is checked out.
    /// </summary>
    public bool headOnly = false;
    public Category category = Category.EGG;
    /// <summary>
    /// Set whenever a slot is attached or a non-empty slot is detached. It tells the next SetColor
    /// to rebuild colorsMcTab first.
    /// </summary>
    private bool m_bAttachColorChanged = false;
    /// <summary>
    /// Shared, lazily created parent for factory objects. Because Unity's == null is true for
    /// destroyed objects, a destroyed factory is recreated on the next request.
    /// </summary>
    private static GameObject chickenObjectsFactory = null;

    /// <summary>
    /// Init UMovieClip and custom accessories from a root UMovieClip in current prefab
    /// </summary>
    public void InitClips(Category _category, bool _headOnly)
    {
        // Stored first because AttachWeapons, called later in this method, passes this.category to
        // ChickenClipAccessory.
        category = _category;
        headOnly = _headOnly;

        // Init root clip
        this.rootClip = this.gameObject.GetComponent<BulkyPix.Unity.UMovieClip>();
          
        // Get parts
        switch (_category)
        {
            // EGG and YOUNG get zero-length arrays rather than null, so the HideClips calls and
            // the Attach loops below run without special cases. A category not listed here keeps
            // whatever the arrays held before.
            case Category.EGG:
            case Category.YOUNG:
                this.beard = new BulkyPix.Unity.UMovieClipBase[0];
                this.hairs = new BulkyPix.Unity.UMovieClipBase[0];
                // NOTE : Young chicken has no armor
                this.bodyArmor = new BulkyPix.Unity.UMovieClipBase[0];
                this.armLArmor = new BulkyPix.Unity.UMovieClipBase[0];
                this.armRArmor = new BulkyPix.Unity.UMovieClipBase[0];
                this.shoulderLArmor = new BulkyPix.Unity.UMovieClipBase[0];
                this.shoulderRArmor = new BulkyPix.Unity.UMovieClipBase[0];
                this.rightFoot = new BulkyPix.Unity.UMovieClipBase[0];
                this.leftFoot = new BulkyPix.Unity.UMovieClipBase[0];
                this.middleFoot = new BulkyPix.Unity.UMovieClipBase[0];
                break;
            case Category.ROOSTER:
                this.hairs = this.rootClip.FindAllByTag(ChickenClips.MC_HAIR_ADULT);
                this.beard = this.rootClip.FindAllByTag(ChickenClips.MC_BEARD_ADULT);

                this.bodyArmor = this.rootClip.FindAllByTag(ChickenClips.MC_BODY_ADULT);
                this.armLArmor = this.rootClip.FindAllByTag(ChickenClips.MC_ARM_ADULT_L);
                this.armRArmor = this.rootClip.FindAllByTag(ChickenClips.MC_ARM_ADULT_R);
                this.shoulderLArmor = this.rootClip.FindAllByTag(ChickenClips.MC_SHOULDER_ADULT_L);
                this.shoulderRArmor = this.rootClip.FindAllByTag(ChickenClips.MC_SHOULDER_ADULT_R);
                this.rightFoot = this.rootClip.FindAllByTag(ChickenClips.MC_PAWS_ADULT_R);
                this.leftFoot = this.rootClip.FindAllByTag(ChickenClips.MC_PAWS_ADULT_L);
                this.middleFoot = this.rootClip.FindAllByTag(ChickenClips.MC_PAWS_ADULT_M);
                break;
            case Category.TEEN:
                this.hairs = new BulkyPix.Unity.UMovieClipBase[0];
                this.beard = this.rootClip.FindAllByTag(ChickenClips.MC_BEARD_TEEN);

                this.bodyArmor = this.rootClip.FindAllByTag(ChickenClips.MC_BODY_YOUNG);
                this.armLArmor = this.rootClip.FindAllByTag(ChickenClips.MC_ARM_YOUNG_L);
                this.armRArmor = this.rootClip.FindAllByTag(ChickenClips.MC_ARM_YOUNG_R);
                this.shoulderLArmor = this.rootClip.FindAllByTag(ChickenClips.MC_SHOULDER_YOUNG_L);
                this.shoulderRArmor = this.rootClip.FindAllByTag(ChickenClips.MC_SHOULDER_YOUNG_R);
                this.rightFoot = this.rootClip.FindAllByTag(ChickenClips.MC_PAWS_YOUNG_R);
                this.leftFoot = this.rootClip.FindAllByTag(ChickenClips.MC_PAWS_YOUNG_L);
                this.middleFoot = this.rootClip.FindAllByTag(ChickenClips.MC_PAWS_YOUNG_M);
                break;
        }

        // Helmets are searched for every category, but AttachHelmets only uses them for TEEN and
        // ROOSTER.
        this.helmet = this.rootClip.FindAllByTag(ChickenClips.MC_HELMET);

        // The weapon dummies are kept locally only so they can be hidden further down. this.weapon
        // holds the accessories placed on them instead.
        BulkyPix.Unity.UMovieClipBase[] weaponAttach = this.rootClip.FindAllByTag(ChickenClips.MC_WEAPON);
        this.weapon = AttachWeapons(weaponAttach);

        this.fxFight = this.rootClip.FindAllByTag(ChickenClips.MC_FX_ATTACK);

        // fx_feu
        List<BulkyPix.Unity.UMovieClipBase> fxFireCollection = new List<BulkyPix.Unity.UMovieClipBase>();
        // Fire effects live inside the weapon accessories, not on the chicken. Only UMovieClip
        // entries can be searched, and the type test also passes over null slots left by
        // AttachWeapons.
        foreach (BulkyPix.Unity.UMovieClipBase weaponItem in this.weapon)
        {
            if (weaponItem is BulkyPix.Unity.UMovieClip)
            {
                fxFireCollection.AddRange(((BulkyPix.Unity.UMovieClip)weaponItem).FindAllByTag(ChickenClips.MC_FX_FIRE));
            }
        }

        this.fxFire = fxFireCollection.ToArray();

        // Head-only and EGG objects skip the per-state lookup, so their states entries stay null.
        if (!headOnly && category != Category.EGG)
        {
            // Cut animation in clips
            for (int i = 0; i < (int)STATE.NB_STATE; i++)
            {
                // The as cast yields null when the tagged child is missing or is not a UMovieClip,
                // and that null is stored as it is.
                BulkyPix.Unity.UMovieClip body = this.rootClip.FindByTag(ChickenClips.CLIP_TAG[i]) as BulkyPix.Unity.UMovieClip;
                this.states[i] = body;
            }
        }

        // Hide accessories
        ChickenClips.HideClips(this.beard);
        // The dummies are hidden because they only mark where accessories go. The Attach methods
        // later place the accessory objects at their parent and local position.
        ChickenClips.HideClips(this.hairs);
        ChickenClips.HideClips(this.bodyArmor);
        ChickenClips.HideClips(this.armLArmor);
        ChickenClips.HideClips(this.armRArmor);
        ChickenClips.HideClips(this.shoulderLArmor);
        ChickenClips.HideClips(this.shoulderRArmor);
        ChickenClips.HideClips(this.rightFoot);
        ChickenClips.HideClips(this.leftFoot);
        ChickenClips.HideClips(this.middleFoot);
        ChickenClips.HideClips(weaponAttach);

        // Resets every slot to the "nothing attached" frame, so the first Attach call for each
        // slot is never skipped by the same-frame check.
        for (int nItem = 0; nItem < m_nFrameAttachedItems.Length; ++nItem)
            m_nFrameAttachedItems[nItem] = -1;
        m_bAttachColorChanged = false;

        // color elements
        colorsMcTab = new List<BulkyPix.Unity.UMovieClipElement>[COLORTAGS.Length];
        colorsMcTabNoAttach = new List<BulkyPix.Unity.UMovieClipElement>[COLORTAGS.Length];
        // For each color tag, the element registered is the parent of the tagged clip, not the
        // tagged clip itself. The same rule is used for accessories in AttachAccessories.
        for (int nColorTag = 0; nColorTag < COLORTAGS.Length; ++nColorTag)
        {
            colorsMcTabNoAttach[nColorTag] = new List<BulkyPix.Unity.UMovieClipElement>();
            BulkyPix.Unity.UMovieClipBase[] mcColors = rootClip.FindAllByTag(COLORTAGS[nColorTag]);
            foreach (BulkyPix.Unity.UMovieClipBase mcElem in mcColors)
            {
                colorsMcTabNoAttach[nColorTag].Add(mcElem.transform.parent.GetComponent<BulkyPix.Unity.UMovieClipElement>());
            }
            // Shares the list object instead of copying it. That is harmless until attachments
            // exist, because AppendAttachedColorElems builds new lists before adding to them.
            colorsMcTab[nColorTag] = colorsMcTabNoAttach[nColorTag];
        }
    }

    /// <summary>
    /// Releases every attached helmet, comb, wattle, armor and foot accessory when Unity destroys
    /// this object.
    /// </summary>
    private void OnDestroy()
    {
        DetachAccessories();
    }

    /// <summary>
    /// Picks the provider prefab for the category and instantiates it. With _headOnly, only the
    /// head child is instantiated. EGG sets no head tag, so an EGG always comes back as the whole
    /// prefab.
    /// </summary>
    public static GameObject CreateNewChickenObject(Category _chickenCategory, bool _headOnly = false)
    {
        string strChickenHeadObjectName = "";
        GameObject chickenObject = null;

        switch (_chickenCategory)
        {
        case Category.EGG:
            chickenObject = ChickenClipsProvider.Instance._chickenEgg;
            break;
        case Category.TEEN:
            chickenObject = ChickenClipsProvider.Instance._chickenTeenager;
            strChickenHeadObjectName = MC_TEEN_HEAD_ONLY;
            break;
        case Category.YOUNG:
            chickenObject = ChickenClipsProvider.Instance._chickenYoung;
            strChickenHeadObjectName = MC_YOUNG_HEAD_ONLY;
            break;
        case Category.ROOSTER:
            chickenObject = ChickenClipsProvider.Instance._chickenAdult;
            strChickenHeadObjectName = MC_ROOSTER_HEAD_ONLY;
            break;

        default:
            break;
        }

        // If the head child cannot be found, the whole chicken prefab is instantiated instead.
        if(_headOnly && strChickenHeadObjectName != string.Empty)
        {
            var movieClipBase = chickenObject.GetComponent<BulkyPix.Unity.UMovieClip>().FindByTag(strChickenHeadObjectName);
            if( movieClipBase != null )
            {
                chickenObject = movieClipBase.gameObject;
            }    
        }
		
		// Instantiate copies the prefab or head subtree. The copy has no parent here, and
		// GetChickenClips reparents it.
		var chicken = Instantiate(chickenObject) as GameObject;

        return chicken;
    }

    /// <summary>
    /// Get the root factory, create it if necessary
    /// </summary>
    public static GameObject GetRootObjectFactory()
    {
        // Built only once. Later calls return the cached object unless Unity has destroyed it.
        if (chickenObjectsFactory == null)
        {
            // Get BulkyEngineRootObject
            GameObject go = GameObject.Find("BulkyEngine");
            // Without a "BulkyEngine" object in the scene nothing is created and null is returned.
            // GetObjectFactory passes that null on to its caller.
            if (go == null)
            {
                return null;
            }
            // Create factory children for player parent
            chickenObjectsFactory = new GameObject("chickenFactory");
            chickenObjectsFactory.transform.parent = go.transform;
            // The factory is created inactive, so anything parented under it is inactive in the
            // hierarchy as well.
            chickenObjectsFactory.SetActive(false);
        }
        return chickenObjectsFactory;
    }

    /// <summary>
    /// Returns, creating on demand, the child chickenFactory/&lt;category&gt;, or
    /// chickenFactory/HEADS/&lt;category&gt; when _headOnly is set. For example, a ROOSTER head
    /// resolves to chickenFactory/HEADS/ROOSTER.
    /// </summary>
    public static GameObject GetObjectFactory(Category _chickenCategory, bool _headOnly = false)
    {
        GameObject goRoot = GetRootObjectFactory();
        if (goRoot == null)
        {
            return null;
        }

        if (_headOnly)
        {
            GameObject goHeads = null;
            // Uses the static field directly, which the GetRootObjectFactory call above has just
            // ensured is non-null.
            var goTransform = chickenObjectsFactory.transform.Find(GAMEOBJECT_HEADS);
            if( goTransform != null )
            {
                goHeads = goTransform.gameObject;
            }
            if (goHeads == null)
            {
                goHeads = new GameObject(GAMEOBJECT_HEADS);
                goHeads.transform.parent = chickenObjectsFactory.transform;
            }

            goRoot = goHeads;
        }

        // Names come from Category.ToString(). Calling twice with the same category finds the
        // existing child instead of adding a duplicate.
        Transform goChildTransform = goRoot.transform.FindChild(_chickenCategory.ToString());
        GameObject goChild = null;
        if (goChildTransform != null)
        {
            goChild = goChildTransform.gameObject;
        }

        if (goChild == null)
        {
            goChild = new GameObject(_chickenCategory.ToString());
            goChild.transform.parent = goRoot.transform;
        }

        return goChild;
    }

    /// <summary>
    /// Head-only requests always share m_poolHeads, whatever the category. Other requests index the
    /// array by (int)_chickenCategory, so that value must be below CATEGORY_COUNT (4) or the index
    /// throws.
    /// </summary>
    public static BEPool<ChickenClips> GetPoolChickenClips(Category _chickenCategory, bool _headOnly)
    {
        if (!m_bInitPools)
        {
            m_bInitPools = true;

            for (int i = 0; i < m_poolChickenCategories.Length; i++)
            {
                // Each per-category pool is built with capacity 2
                // (MAX_CHICKEN_CLIPS_PER_CATEGORY).
                m_poolChickenCategories[i] = new BEPool<ChickenClips>(MAX_CHICKEN_CLIPS_PER_CATEGORY);
            }
        }

        BEPool<ChickenClips> thisPool = _headOnly ? m_poolHeads : m_poolChickenCategories[(int)_chickenCategory];
        return thisPool;
    }

    /// <summary>
    /// Get a ChickenClips from the pool, or create a new one
    /// </summary>
    public static ChickenClips GetChickenClips(GameObject _parent, Category _chickenCategory, bool _headOnly = false)
    {
        // Returns a pooled instance of the right category when one is free. Otherwise it
        // instantiates a new one under _parent at local position zero and unit scale and registers
        // it with the pool as in use.
        ChickenClips chickenClips = null;
        GameObject goChicken = null;

        // Find in free pool
        BEPool<ChickenClips> poolThis = GetPoolChickenClips(_chickenCategory, _headOnly);
        // The category predicate matters mostly for the shared head pool, which can hold heads of
        // several categories.
        int nInstanceIdOf = poolThis.Find(cc => cc.category == _chickenCategory);
        if (nInstanceIdOf >= 0)
        {
            // Extract is given the same parent, zero position and unit scale that a new object
            // receives below, so reused and new chickens start out placed alike.
            chickenClips = poolThis.Extract(nInstanceIdOf, _parent.transform, Vector3.zero, Vector3.one);
        }
        else
        {
            goChicken = CreateNewChickenObject(_chickenCategory, _headOnly);
            goChicken.transform.parent = _parent.transform;
            goChicken.transform.localPosition = Vector3.zero;
            goChicken.transform.localScale = Vector3.one;
            // InitClips runs only when the component has to be added here. An instantiated object
            // that already carries ChickenClips keeps whatever state it came with.
            chickenClips = goChicken.GetComponent<ChickenClips>();
            if (chickenClips == null)
            {
                chickenClips = goChicken.AddComponent<ChickenClips>();
                chickenClips.InitClips(_chickenCategory, _headOnly);
            }

            // Registering the new object is what lets Release later hand it back to this same
            // pool.
            poolThis.RegisterInUse(chickenClips);
        }

        return chickenClips;
    }

    public void Release()
    {
        // The pool is chosen from the stored category and headOnly, so it matches the pool
        // GetChickenClips used when those fields are unchanged.
        BEPool<ChickenClips> thisPool = GetPoolChickenClips(this.category, this.headOnly);
        thisPool.GiveBack(this);
    }
    /// <summary>
    /// Change clip color
    /// </summary>
    public void SetColor(int _type, Color _color)
    {
        // Before tinting, this rebuilds colorsMcTab from the base lists plus every attached slot's
        // color elements, and only when an attach or detach happened since the last rebuild. The
        // flag is cleared first.
        if (m_bAttachColorChanged)
        {
            m_bAttachColorChanged = false;
            AppendAttachedColorElems();
        }

        Color col;
        // _type indexes colorsMcTab (5 entries, one per COLORTAGS), so a value outside 0..4
        // throws.
        foreach (BulkyPix.Unity.UMovieClipElement mc in this.colorsMcTab[_type])
        {
            col = _color;
            mc.Color = col;
        }
    }

    /// <summary>
    /// Places one frame-0 weapon accessory on each weapon dummy's parent, at the dummy's local
    /// position. The result has one entry per dummy, with null where the dummy has no parent or no
    /// accessory came back.
    /// </summary>
    private BulkyPix.Unity.UMovieClipBase[] AttachWeapons(BulkyPix.Unity.UMovieClipBase[] mcDummies)
    {
        BulkyPix.Unity.UMovieClipBase[] pWeapons = new BulkyPix.Unity.UMovieClipBase[mcDummies.Length];
        for (int i = 0; i < mcDummies.Length; i++)
        {
            BulkyPix.Unity.UMovieClipBase mcDummyWeapon = mcDummies[i];
            Transform dummyParent = mcDummyWeapon.transform.parent;
            if (dummyParent != null)
            {
                ChickenClipAccessory weapon = ChickenClipAccessory.GetChickenAccessory(dummyParent, mcDummyWeapon.transform.localPosition, this.category, ChickenClipAccessory.Type.Weapons, 0);
                if (weapon != null)
                {
                    // add to weapons
                    pWeapons[i] = weapon.GetComponent<BulkyPix.Unity.UMovieClipBase>();
                }
            }
        }
        return pWeapons;
    }

    /// <summary>
    /// Attach Helmet parts
    /// </summary>
    public void AttachHelmets(int nFrame)
    {
        // Only TEEN and ROOSTER take helmets. Unlike the other Attach methods, nFrame is passed on
        // without being clamped to 0.
        if (this.category != Category.TEEN && this.category != Category.ROOSTER)
        {
            return;
        }
        // A null color tag means helmets add nothing to any color list. Their slot still gets an
        // empty color array.
        AttachAccessories(this.helmet, AttachAccessory.Helmet, null, this.category, ChickenClipAccessory.Type.Helmet, nFrame);
    }

    public void DetachHelmets()
    {
        DetachAccessories(AttachAccessory.Helmet);
    }

    /// <summary>
    /// Attach Combs parts
    /// </summary>
    public void AttachCombs(int nFrame)
    {
        // Combs are ROOSTER-only. A negative frame is clamped to 0, so AttachCombs(-3) behaves
        // like AttachCombs(0) and is skipped if frame 0 is already attached.
        if (this.category != Category.ROOSTER)
        {
            return;
        }
        if (nFrame < 0)
        {
            nFrame = 0;
        }
        AttachAccessories(this.hairs, AttachAccessory.Comb, COLORTAGS[1], this.category, ChickenClipAccessory.Type.Comb, nFrame);
    }

    public void DetachCombs()
    {
        DetachAccessories(AttachAccessory.Comb);
    }

    /// <summary>
    /// Attach Wattles parts
    /// </summary>
    public void AttachWattles(int nFrame)
    {
        // TEEN and ROOSTER only. The color elements found go to COLORTAGS[2], the Wattle color
        // slot.
        if (this.category != Category.TEEN && this.category != Category.ROOSTER)
        {
            return;
        }
        if (nFrame < 0)
        {
            nFrame = 0;
        }
        AttachAccessories(this.beard, AttachAccessory.Wattle, COLORTAGS[2], this.category, ChickenClipAccessory.Type.Wattle, nFrame);
    }

    public void DetachWattles()
    {
        DetachAccessories(AttachAccessory.Wattle);
    }

    /// <summary>
    /// Attach Armor parts
    /// </summary>
    public void AttachArmors(int nFrame)
    {
        // TEEN and ROOSTER only. All five armor slots use COLORTAGS[0], so they are tinted with
        // the Body color.
        if (this.category != Category.TEEN && this.category != Category.ROOSTER)
        {
            return;
        }
        if (nFrame < 0)
        {
            nFrame = 0;
        }
        AttachAccessories(this.bodyArmor, AttachAccessory.ArmorBody, COLORTAGS[0], this.category, ChickenClipAccessory.Type.ArmorBody, nFrame);
        AttachAccessories(this.shoulderLArmor, AttachAccessory.ArmorShoulderL, COLORTAGS[0], this.category, ChickenClipAccessory.Type.ArmorShoulderL, nFrame);
        AttachAccessories(this.shoulderRArmor, AttachAccessory.ArmorShoulderR, COLORTAGS[0], this.category, ChickenClipAccessory.Type.ArmorShoulderR, nFrame);
        AttachAccessories(this.armLArmor, AttachAccessory.ArmorArmL, COLORTAGS[0], this.category, ChickenClipAccessory.Type.ArmorArmL, nFrame);
        AttachAccessories(this.armRArmor, AttachAccessory.ArmorArmR, COLORTAGS[0], this.category, ChickenClipAccessory.Type.ArmorArmR, nFrame);
    }

    public void DetachArmors()
    {
        DetachAccessories(AttachAccessory.ArmorBody);
        DetachAccessories(AttachAccessory.ArmorShoulderL);
        DetachAccessories(AttachAccessory.ArmorShoulderR);
        DetachAccessories(AttachAccessory.ArmorArmL);
        DetachAccessories(AttachAccessory.ArmorArmR);
    }

    /// <summary>
    /// Attach FOOT parts
    /// </summary>
    public void AttachFoot(int nFrame)
    {
        // EGG is the only category refused. InitClips gives YOUNG zero-length foot arrays, so for
        // YOUNG this records the frame and attaches nothing.
        if (this.category != Category.YOUNG && this.category != Category.TEEN && this.category != Category.ROOSTER)
        {
            return;
        }
        if (nFrame < 0)
        {
            nFrame = 0;
        }
        AttachAccessories(this.leftFoot, AttachAccessory.FeetL, COLORTAGS[3], this.category, ChickenClipAccessory.Type.FeetL, nFrame);
        AttachAccessories(this.rightFoot, AttachAccessory.FeetR, COLORTAGS[3], this.category, ChickenClipAccessory.Type.FeetR, nFrame);
        AttachAccessories(this.middleFoot, AttachAccessory.FeetM, COLORTAGS[3], this.category, ChickenClipAccessory.Type.FeetM, nFrame);
    }

    public void DetachFoot()
    {
        DetachAccessories(AttachAccessory.FeetL);
        DetachAccessories(AttachAccessory.FeetR);
        DetachAccessories(AttachAccessory.FeetM);
    }

    /// <summary>
    /// Replaces a slot's accessories with ones for nFrame. It releases the old items, creates one
    /// accessory per non-null dummy at the dummy's parent and local position, records the frame,
    /// then gathers color elements tagged strColorTag from the new items.
    /// </summary>
    private void AttachAccessories(BulkyPix.Unity.UMovieClipBase[] mcDummies, AttachAccessory nAttach, string strColorTag, Category nCategory, ChickenClipAccessory.Type nType, int nFrame)
    {
        ChickenClipAccessory[] caItems = m_ccaAttachedItems[(int)nAttach];
        // The same-frame check is what makes repeated Attach calls cheap. Detaching resets the
        // frame to -1, so the next attach always goes through.
        if (m_nFrameAttachedItems[(int)nAttach] == nFrame)
            return;

        // The old items are released before the null check, so a null dummy array still clears the
        // slot. In that case the recorded frame is left at -1.
        DetachAccessories(nAttach);
        if (mcDummies == null)
        {
            return;
        }
        // The array is sized to the dummies, so a null dummy leaves a null entry. Later loops
        // check each entry for null.
        caItems = new ChickenClipAccessory[mcDummies.Length];
        for (int i = 0; i < mcDummies.Length; i++)
        {
            BulkyPix.Unity.UMovieClipBase mcDummy = mcDummies[i];
            if (mcDummy != null)
            {
                caItems[i] = ChickenClipAccessory.GetChickenAccessory(
                    mcDummy.transform.parent, mcDummy.transform.localPosition, nCategory, nType, nFrame);
            }
        }

        m_ccaAttachedItems[(int)nAttach] = caItems;
        m_nFrameAttachedItems[(int)nAttach] = nFrame;

        // Marks the color lists as stale. The rebuild happens lazily, on the next SetColor.
        m_bAttachColorChanged = true;

        // UPDATE COLOR

        List<BulkyPix.Unity.UMovieClipElement> arrayElems = new List<BulkyPix.Unity.UMovieClipElement>();
        if (!string.IsNullOrEmpty(strColorTag))
        {
            foreach (ChickenClipAccessory caItem in caItems)
            {
                // Only accessories carrying a UMovieClip can be searched for tagged color
                // children.
                BulkyPix.Unity.UMovieClip mcItem = (caItem != null) ? caItem.GetComponent<BulkyPix.Unity.UMovieClip>() : null;
                if (mcItem != null)
                {
                    var mcColorElems = mcItem.FindAllByTag(strColorTag);

                    foreach (BulkyPix.Unity.UMovieClipBase mcColElem in mcColorElems)
                    {
                        // As in InitClips, the element registered is the parent of the tagged
                        // clip. Parents without a UMovieClipElement are skipped.
                        BulkyPix.Unity.UMovieClipElement colorElem = mcColElem.transform.parent.GetComponent<BulkyPix.Unity.UMovieClipElement>();
                        if (colorElem != null)
                        {
                            arrayElems.Add(colorElem);
                        }
                    }
                }
            }
        }

        m_colorAttachedItems[(int)nAttach] = arrayElems.ToArray();
    }

    /// <summary>
    /// Covers the helmet, comb, wattle, armor and foot slots, which together make up every
    /// AttachAccessory value except _Count.
    /// </summary>
    private void DetachAccessories()
    {
        DetachHelmets();
        DetachCombs();
        DetachWattles();
        DetachArmors();
        DetachFoot();
    }

    private void DetachAccessories(AttachAccessory nAttach)
    {
        // The slot's color array is cleared even when no items are attached, so a later rebuild
        // drops its elements.
        m_colorAttachedItems[(int)nAttach] = null;

        ChickenClipAccessory[] itemsList = m_ccaAttachedItems[(int)nAttach];
        // When nothing is attached there is nothing to release, and the frame and change flag are
        // left as they are.
        if (itemsList == null)
        {
            return;
        }
        foreach (ChickenClipAccessory item in itemsList)
        {
            if (item != null)
            {
                item.Release();
            }
        }

        // The frame is reset here, so the same frame can be attached again after a detach.
        m_ccaAttachedItems[(int)nAttach] = null;
        m_nFrameAttachedItems[(int)nAttach] = -1;
        m_bAttachColorChanged = true;
    }

    /// <summary>
    /// Hide clips of array
    /// </summary>
    static void HideClips(BulkyPix.Unity.UMovieClipBase[] mcClips)
    {
        // A null array is ignored. Each entry must be non-null, because Visible is set on it
        // without a check.
        if (mcClips == null)
        {
            return;
        }

        foreach (BulkyPix.Unity.UMovieClipBase mcClip in mcClips)
        {
            mcClip.Visible = false;
        }
    }

    /// <summary>
    /// Rebuilds colorsMcTab from copies of the base lists, then appends the color elements of the
    /// attached slots. Color slot 4 (Eye) never receives attached elements.
    /// </summary>
    private void AppendAttachedColorElems()
    {
        for (int nColor = 0; nColor < COLORTAGS.Length; ++nColor)
        {
            if (colorsMcTabNoAttach[nColor] != null)
                colorsMcTab[nColor] = new List<BulkyPix.Unity.UMovieClipElement>(colorsMcTabNoAttach[nColor]);
            else
                colorsMcTab[nColor] = new List<BulkyPix.Unity.UMovieClipElement>();
        }

        // Maps each ColorElement slot to the attachment slots whose color elements it receives.
        // This must agree with the COLORTAGS index each Attach method passes.
        AppendAttachedColorElems(colorsMcTab[(int)ChickenClips.ColorElement.Body], ATTACH_ARMOR_ITEMS);
        AppendAttachedColorElems(colorsMcTab[(int)ChickenClips.ColorElement.Comb], ATTACH_COMB_ITEMS);
        AppendAttachedColorElems(colorsMcTab[(int)ChickenClips.ColorElement.Wattle], ATTACH_WATTLE_ITEMS);
        AppendAttachedColorElems(colorsMcTab[(int)ChickenClips.ColorElement.Feet], ATTACH_FEET_ITEMS);

    }

    private void AppendAttachedColorElems(List<BulkyPix.Unity.UMovieClipElement> mcColorElems, AttachAccessory[] attachItems)
    {

        // A null target list is skipped. Within it, slots are appended in array order, and slots
        // with a null color array (detached or never attached) add nothing.
        if (mcColorElems == null)
        {
            return;
        }

        foreach (AttachAccessory nAttach in attachItems)
        {
            BulkyPix.Unity.UMovieClipElement[] colorItems = m_colorAttachedItems[(int)nAttach];
            if (colorItems != null)
            {
                mcColorElems.AddRange(colorItems);
            }
        }
    }
}
