/*
 * Hands out pooled accessory models that are attached to a chicken and takes them back when they
 * are released, using one pool per accessory Type. GetChickenAccessory works out a sub-category
 * from the type and the chicken's Category, then tries to reuse a pooled instance with the same
 * sub-category and id. If there is none, it clones a model from ChickenClipsProvider, registers
 * the clone with that type's pool and places it under the given parent. Release sends an instance
 * back to the pool chosen by its own type field. Separate helpers find or build a named
 * ACCESSORIES/Type/SubCategory hierarchy under the factory root and search it by id.
 */
using UnityEngine;

public class ChickenClipAccessory : MonoBehaviour
{
    // ==============================================
    public enum SubCategory
    {
        /// <summary>
        /// GetSubCategoryDefault picks Young, Teen or Adult from the YOUNG, TEEN and ROOSTER
        /// categories. Common is used for types that every age shares, and for any other category.
        /// </summary>
        Common = 0,
        Young,
        Teen,
        Adult,
    };

    // ==============================================
    public enum Type
    {
        Weapons = 0,
        Helmet,
        Wattle,
        Comb,
        ArmorBody,
        ArmorShoulderL,
        ArmorShoulderR,
        ArmorArmL,
        ArmorArmR,
        FeetL,
        FeetM,
        FeetR,
        /// <summary>
        /// _Count is not an accessory. It sizes the per-type arrays, so a new type must be added
        /// above it.
        /// </summary>
        _Count,
    };

    // ==============================================
    public Type type;
    public SubCategory subCategory;
    
    /// <summary>
    /// For most types this indexes the provider's model array. Together with subCategory it is the
    /// key that pooled instances are matched on.
    /// </summary>
    public int id;
    
    public bool inUse;

    // ==============================================
    private const float SCALE_Z = 0.1f;
    /// <summary>
    /// The z scale of 0.1 flattens every accessory along its local z axis. It is applied both when
    /// an instance is reused and when one is created.
    /// </summary>
    private static readonly Vector3 VECTOR_SCALE = new Vector3(1f, 1f, SCALE_Z);
    private static readonly string[] SUB_CATEGORY_NAMES = new string[]
    {
        SubCategory.Common.ToString(),
        SubCategory.Young.ToString(),
        SubCategory.Teen.ToString(),
        SubCategory.Adult.ToString(),
    };

    // ==============================================
    private const string GAMEOBJECT_POOL_ACCESSORIES = "ACCESSORIES";

    // ==============================================
    private const int MAX_TYPE_ACCESSORY_CLIPS = 150;
    
    // ==============================================
    private static int[] m_nInUse = new int[(int)Type._Count];
    /// <summary>
    /// There is one pool per Type, indexed by (int)Type. The entries stay null until
    /// GetPoolAccessories first runs.
    /// </summary>
    private static BEPool<ChickenClipAccessory>[] m_pools = new BEPool<ChickenClipAccessory>[(int)Type._Count];

    private static bool m_bInitPools = false;

    // ==============================================
    public static ChickenClipAccessory GetChickenAccessory(
        Transform trParent, Vector3 vPos, Category nCategory, Type nType, int nId)
    {
        ChickenClipAccessory instance = null;
        
        SubCategory nSubCat = GetSubCategory(nType, nCategory);
        
        BEPool<ChickenClipAccessory> pool = GetPoolAccessories(nType);
        
        // Each pool holds a single type, so the match only compares sub-category and id. For
        // example, a TEEN wattle with id 2 looks for Teen/2 and never reuses an Adult wattle with
        // id 2.
        int nIndex = pool.Find(
            (ChickenClipAccessory a) => { return (a.subCategory == nSubCat && a.id == nId); });
        if (nIndex >= 0)
        {
			// Extract receives the same parent, position, scale and zero vector that the else
			// branch applies by hand.
			instance = pool.Extract(nIndex, trParent, vPos, VECTOR_SCALE, Vector3.zero);
        }
        else
        {
			// If no model can be found, nothing is registered and null is returned to the caller.
			instance = CreateNewAccessory(nType, nCategory, nId);
			if (instance != null)
			{
				// The new instance is registered as in use with this type's pool, which is the
				// same pool that Release later gives it back to.
				pool.RegisterInUse(instance);
				instance.transform.parent = trParent;
				instance.transform.localPosition = vPos;
				instance.transform.localScale = VECTOR_SCALE;
				instance.transform.localEulerAngles = Vector3.zero;
			}
        }

        return instance;
    }

    // ==============================================
    public void Release()
    {
        BEPool<ChickenClipAccessory> pool = GetPoolAccessories(type);
        pool.GiveBack(this);
    }

    // ==============================================
    private static ChickenClipAccessory CreateNewAccessory(Type nType, Category nCategory, int nId)
    {
        GameObject goModel = null;
        ChickenClipAccessory instance = null;
        SubCategory nSubCat = GetSubCategory(nType, nCategory);
        
        switch (nType)
        {
            case Type.Weapons:
                // Weapons use one model whatever nId is. The clone is still stored with nId, so
                // pooled weapons are matched by the id that was asked for.
                goModel = ChickenClipsProvider.Instance._weapons;
                break;

            default:
                GameObject[] goAccesories = null;
                switch (nType)
                {
                    case Type.Helmet:
                        goAccesories = ChickenClipsProvider.Instance.Helmets;
                        break;
                    
                    case Type.Wattle:
                        // No young wattle array is given, so a YOUNG chicken gets a null array and
                        // no wattle.
                        goAccesories = GetCategoryModels(
                            nCategory,
                            null,
                            ChickenClipsProvider.Instance.WattlesTeenager,
                            ChickenClipsProvider.Instance.WattlesAdult);
                        break;
                    
                    case Type.Comb:
                        // Only adult combs exist, so YOUNG and TEEN yield no comb.
                        goAccesories = GetCategoryModels(
                            nCategory,
                            null,
                            null,
                            ChickenClipsProvider.Instance.CombsAdult);
                        break;
                    
                    case Type.ArmorBody:
                        goAccesories = GetCategoryModels(
                            nCategory,
                            null,
                            ChickenClipsProvider.Instance.ArmorBodiesTeenager,
                            ChickenClipsProvider.Instance.ArmorBodiesAdult);
                        break;

                    case Type.ArmorShoulderL:
                        goAccesories = GetCategoryModels(
                            nCategory,
                            null,
                            ChickenClipsProvider.Instance.ArmorShouldersLTeenager,
                            ChickenClipsProvider.Instance.ArmorShouldersLAdult);
                        break;

                    case Type.ArmorShoulderR:
                        goAccesories = GetCategoryModels(
                            nCategory,
                            null,
                            ChickenClipsProvider.Instance.ArmorShouldersRTeenager,
                            ChickenClipsProvider.Instance.ArmorShouldersRAdult);
                        break;

                    case Type.ArmorArmL:
                        goAccesories = GetCategoryModels(
                            nCategory,
                            null,
                            ChickenClipsProvider.Instance.ArmorArmsLTeenager,
                            ChickenClipsProvider.Instance.ArmorArmsLAdult);
                        break;

                    case Type.ArmorArmR:
                        goAccesories = GetCategoryModels(
                            nCategory,
                            null,
                            ChickenClipsProvider.Instance.ArmorArmsRTeenager,
                            ChickenClipsProvider.Instance.ArmorArmsRAdult);
                        break;

                    case Type.FeetL:
                        goAccesories = ChickenClipsProvider.Instance.FootL;
                        break;
                    
                    case Type.FeetM:
                        goAccesories = ChickenClipsProvider.Instance.FootM;
                        break;
                    
                    case Type.FeetR:
                        goAccesories = ChickenClipsProvider.Instance.FootR;
                        break;
                }

                // A missing array or an out-of-range id leaves goModel null. For example, with 3
                // models an nId of 3 or of -1 returns null.
                if (goAccesories != null && nId >= 0 && nId < goAccesories.Length)
                {
                    goModel = goAccesories[nId];
                }
                break;
        }

        if (goModel != null)
        {
            GameObject goInstance = (GameObject)Object.Instantiate(goModel);
            if (goInstance != null)
            {
                instance = goInstance.AddComponent<ChickenClipAccessory>();
                instance.type = nType;
                instance.subCategory = nSubCat;
                instance.id = nId;
            }
        }

        return instance;
    }

    // ==============================================
    private static GameObject[] GetCategoryModels(
        Category nCategory, GameObject[] goYoungModels, GameObject[] goTeenModels, GameObject[] goAdultModels)
    {
        GameObject[] goModels = null;
        
        switch (nCategory)
        {
            case Category.YOUNG: goModels = goYoungModels; break;
            case Category.TEEN: goModels = goTeenModels; break;
            case Category.ROOSTER: goModels = goAdultModels; break;
        }

        return goModels;
    }

    // ==============================================
    private static SubCategory GetSubCategory(Type nType, Category nCategory)
    {
        SubCategory nSubCat = SubCategory.Common;

        if (nType == ChickenClipAccessory.Type.Weapons || 
            nType == ChickenClipAccessory.Type.Helmet ||
            nType == ChickenClipAccessory.Type.FeetL ||
            nType == ChickenClipAccessory.Type.FeetM ||
            nType == ChickenClipAccessory.Type.FeetR)
        {
            nSubCat = SubCategory.Common;
        }
        else
        {
            nSubCat = GetSubCategoryDefault(nCategory);
        }

        return nSubCat;
    }
    private static SubCategory GetSubCategoryDefault(Category nCategory)
    {
        SubCategory nSubCat = SubCategory.Common;
        
        switch (nCategory)
        {
            case Category.YOUNG: nSubCat = SubCategory.Young; break;
            case Category.TEEN: nSubCat = SubCategory.Teen; break;
            case Category.ROOSTER: nSubCat = SubCategory.Adult; break;
        }

        return nSubCat;
    }

    // ==============================================
    private static BEPool<ChickenClipAccessory> GetPoolAccessories(ChickenClipAccessory.Type nType)
    {
        if (!m_bInitPools)
        {
            m_bInitPools = true;
            for (int i = 0; i < m_pools.Length; i++)
            {
                m_pools[i] = new BEPool<ChickenClipAccessory>(MAX_TYPE_ACCESSORY_CLIPS);
            }
        }
        
        return m_pools[((int)nType)];
    }
    
    // ==============================================
    private static GameObject GetPoolGameObject(Type nType, Category nCategory)
    {
        SubCategory nSubCat = GetSubCategory(nType, nCategory);
        return GetPoolGameObject(nType, nSubCat);
    }
    /// <summary>
    /// Returns ACCESSORIES/&lt;Type&gt; under the factory root and creates any missing node by
    /// name, so repeated calls find the same objects. It returns null if there is no root.
    /// </summary>
    private static GameObject GetPoolGameObject(Type nType)
    {
        GameObject goRoot = ChickenClips.GetRootObjectFactory();
        if (goRoot == null)
        {
            return null;
        }

        Transform trAccessories = goRoot.transform.Find(GAMEOBJECT_POOL_ACCESSORIES);
        if (trAccessories == null)
        {
            GameObject go = new GameObject(GAMEOBJECT_POOL_ACCESSORIES);
            trAccessories = go.transform;
            trAccessories.parent = goRoot.transform;
        }

        string sType = nType.ToString();
        Transform trType = trAccessories.transform.Find(sType);
        if (trType == null)
        {
            GameObject go = new GameObject(sType);
            trType = go.transform;
            trType.parent = trAccessories.transform;
        }

        return trType.gameObject;
    }
    /// <summary>
    /// Adds the sub-category level beneath the type node. For example, an Adult comb resolves to
    /// ACCESSORIES/Comb/Adult.
    /// </summary>
    private static GameObject GetPoolGameObject(Type nType, SubCategory nSubCategory)
    {
        GameObject goType = GetPoolGameObject(nType);
        if (goType == null)
        {
            return null;
        }

        string sSubCategory = nSubCategory.ToString();
        Transform tr = goType.transform;
        Transform trSubCat = tr.Find(sSubCategory);
        if (trSubCat == null)
        {
            GameObject go = new GameObject(sSubCategory);
            trSubCat = go.transform;
            trSubCat.parent = tr;
        }

        return trSubCat.gameObject;
    }
    
    // ==============================================
    private static ChickenClipAccessory FindAccessory(Type nType, Category nCategory, int nId)
    {
        GameObject goPool = GetPoolGameObject(nType, nCategory);
        if (goPool == null)
        {
            return null;
        }

        return FindAccessory(goPool, nId);
    }
    /// <summary>
    /// Only direct children are scanned. The first component whose id matches is returned, or null
    /// if none matches.
    /// </summary>
    private static ChickenClipAccessory FindAccessory(GameObject goPool, int nId)
    {
        foreach (Transform child in goPool.transform)
        {
            ChickenClipAccessory component = child.GetComponent<ChickenClipAccessory>();
            if (component != null && component.id == nId)
            {
                return component;
            }
        }

        return null;
    }
}
