/*
 * Holds the chicken clip prefabs and accessory arrays assigned in the inspector. In Awake it
 * builds name-sorted copies of the accessory arrays plus per-tag part arrays for feet and armors.
 * The part arrays run parallel to their sorted source: slot i holds the tagged child of sorted
 * item i, or null. Other code reaches the data through the static Instance, which Awake sets, so
 * reads made before Awake return null.
 */
using UnityEngine;
using BulkyPix.Unity;
using System;

public class ChickenClipsProvider :MonoBehaviour {
	
	private static ChickenClipsProvider _instance;
	public static ChickenClipsProvider Instance {
		 get {
			return _instance;
		 }
		 // A null value never clears an existing instance, and any non-null value replaces it, so
		 // the last provider to run Awake wins.
		 private set {
			if(_instance==null) {
				_instance=value;
			} else if(value!=null) {
				_instance=value;
			}
		 }
	 }
	
	// AVATAR 1
	public GameObject _chickenEgg;
	public GameObject _chickenYoung;
	public GameObject _chickenTeenager;
	public GameObject _chickenAdult;
	
	// ITEMS ACCESSOIRES
	public GameObject _weapons;
	/// <summary>
	/// Inspector inputs kept in authoring order; Awake builds sorted copies and leaves these arrays
	/// as they are.
	/// </summary>
	[Obsolete("use property Helmets (sorted)")]
	public GameObject[] _helmets;
	[Obsolete("use property Foot (sorted)")]
	public GameObject[] _foot;
	[Obsolete("use property WattlesTeenager (sorted)")]
	public GameObject[] _wattlesTeenager;
	[Obsolete("use property WattlesAdult (sorted)")]
	public GameObject[] _wattlesAdult;
	[Obsolete("use property CombsAdult (sorted)")]
	public GameObject[] _combsAdult;
	[Obsolete("use property ArmorsTeenager (sorted)")]
	public GameObject[] _armorsTeenager;
	[Obsolete("use property ArmorsAdult (sorted)")]
	public GameObject[] _armorsAdult;
	
	// Sorted Arrays
	GameObject[] _helmetsSorted;
	public GameObject[] Helmets {
		get { return _helmetsSorted; }
	}
	/// <summary>
	/// The sorted feet and armor arrays have no public getter; they only feed the tag arrays built
	/// in Awake.
	/// </summary>
	GameObject[] _footSorted;
	
	GameObject[] _wattlesTeenagerSorted;
	public GameObject[] WattlesTeenager {
		get { return _wattlesTeenagerSorted; }
	}
	GameObject[] _wattlesAdultSorted;
	public GameObject[] WattlesAdult {
		get { return _wattlesAdultSorted; }
	}
	GameObject[] _combsAdultSorted;
	public GameObject[] CombsAdult {
		get { return _combsAdultSorted; }
	}
	
	GameObject[] _armorsTeenagerSorted;
	
	GameObject[] _armorsAdultSorted;
	
	
	/// <summary>
	/// Left, middle and right foot parts, each indexed like the sorted foot array.
	/// </summary>
	GameObject[] _footL;
	public GameObject[] FootL {
		get { return _footL; }
	}
	GameObject[] _footM;
	public GameObject[] FootM {
		get { return _footM; }
	}
	GameObject[] _footR;
	public GameObject[] FootR {
		get { return _footR; }
	}
	
	/// <summary>
	/// Tags searched inside each foot clip to split it into left, middle and right parts.
	/// </summary>
	private const string TAG_FEET_L="feet_l";
	private const string TAG_FEET_M="feet_m";
	private const string TAG_FEET_R="feet_r";
	
	// ARMOR TEENAGER
	GameObject[] _armorBodiesTeenager;
	public GameObject[] ArmorBodiesTeenager {
		get { return _armorBodiesTeenager; }
	}
	GameObject[] _armorShouldersLTeenager;
	public GameObject[] ArmorShouldersLTeenager {
		get { return _armorShouldersLTeenager; }
	}
	GameObject[] _armorShouldersRTeenager;
	public GameObject[] ArmorShouldersRTeenager {
		get { return _armorShouldersRTeenager; }
	}
	GameObject[] _armorArmsLTeenager;
	public GameObject[] ArmorArmsLTeenager {
		get { return _armorArmsLTeenager; }
	}
	GameObject[] _armorArmsRTeenager;
	public GameObject[] ArmorArmsRTeenager {
		get { return _armorArmsRTeenager; }
	}
	
	// ARMOR ADULT
	GameObject[] _armorBodiesAdult;
	public GameObject[] ArmorBodiesAdult {
		get { return _armorBodiesAdult; }
	}
	GameObject[] _armorShouldersLAdult;
	public GameObject[] ArmorShouldersLAdult {
		get { return _armorShouldersLAdult; }
	}
	GameObject[] _armorShouldersRAdult;
	public GameObject[] ArmorShouldersRAdult {
		get { return _armorShouldersRAdult; }
	}
	GameObject[] _armorArmsLAdult;
	public GameObject[] ArmorArmsLAdult {
		get { return _armorArmsLAdult; }
	}
	GameObject[] _armorArmsRAdult;
	public GameObject[] ArmorArmsRAdult {
		get { return _armorArmsRAdult; }
	}
	
	// TAG
	private const string TAG_ARMOR_BODY="armor_body";
	/// <summary>
	/// Part tags searched inside each armor clip, shared by the teenager and adult arrays.
	/// </summary>
	private const string TAG_ARMOR_SHOULDER_L="armor_shoulder_l";
	private const string TAG_ARMOR_SHOULDER_R="armor_shoulder_r";
	private const string TAG_ARMOR_ARM_L="armor_arm_l";
	private const string TAG_ARMOR_ARM_R="armor_arm_r";
	
	// INITIALIZATION
	
	void Awake() {
		// Registered before the arrays are built; everything below is filled in this same Awake.
		Instance=this;
		
		// SORT ARRAYS
		_helmetsSorted=SortGameObjectByName(_helmets);
		_footSorted=SortGameObjectByName(_foot);
		_wattlesTeenagerSorted=SortGameObjectByName(_wattlesTeenager);
		_wattlesAdultSorted=SortGameObjectByName(_wattlesAdult);
		_combsAdultSorted=SortGameObjectByName(_combsAdult);
		_armorsTeenagerSorted=SortGameObjectByName(_armorsTeenager);
		_armorsAdultSorted=SortGameObjectByName(_armorsAdult);
		
		// FIND ARRAYS
		_footL=FindTagArray(_footSorted, TAG_FEET_L);
		_footM=FindTagArray(_footSorted, TAG_FEET_M);
		_footR=FindTagArray(_footSorted, TAG_FEET_R);
		
		// Each armor source is scanned once per tag, so a clip holding several parts fills the
		// same index in several arrays. For example, sorted adult armor 2 with body and left-arm
		// tags fills slot 2 of bodies and left arms and leaves it null elsewhere.
		_armorBodiesTeenager=FindTagArray(_armorsTeenagerSorted, TAG_ARMOR_BODY);
		_armorShouldersLTeenager=FindTagArray(_armorsTeenagerSorted, TAG_ARMOR_SHOULDER_L);
		_armorShouldersRTeenager=FindTagArray(_armorsTeenagerSorted, TAG_ARMOR_SHOULDER_R);
		_armorArmsLTeenager=FindTagArray(_armorsTeenagerSorted, TAG_ARMOR_ARM_L);
		_armorArmsRTeenager=FindTagArray(_armorsTeenagerSorted, TAG_ARMOR_ARM_R);
		
		_armorBodiesAdult=FindTagArray(_armorsAdultSorted, TAG_ARMOR_BODY);
		_armorShouldersLAdult=FindTagArray(_armorsAdultSorted, TAG_ARMOR_SHOULDER_L);
		_armorShouldersRAdult=FindTagArray(_armorsAdultSorted, TAG_ARMOR_SHOULDER_R);
		_armorArmsLAdult=FindTagArray(_armorsAdultSorted, TAG_ARMOR_ARM_L);
		_armorArmsRAdult=FindTagArray(_armorsAdultSorted, TAG_ARMOR_ARM_R);
	}
	
	/// <summary>
	/// Copies before sorting so the inspector order is untouched. String.Compare on names is
	/// culture-sensitive, and every array and element must be non-null because Length and name are
	/// read.
	/// </summary>
	static GameObject[] SortGameObjectByName(GameObject[] gameobjects) {
		GameObject[] rt=new GameObject[gameobjects.Length];
		Array.Copy(gameobjects, rt, gameobjects.Length);
		Array.Sort(rt, delegate(GameObject go1, GameObject go2) {
					return String.Compare(go1.name, go2.name);
				});
		return rt;
	}
	
	static GameObject[] FindTagArray(GameObject[] gameobjects, string strTag) {
		
		// The result has the input's length; slot i stays null when item i has no UMovieClip or
		// FindByTag returns null, which keeps indices aligned with the sorted source.
		GameObject[] rt=new GameObject[gameobjects.Length];
		for(int i=0; i<gameobjects.Length; i++) {
			UMovieClip mcAccessory=gameobjects[i].GetComponent<UMovieClip>();
			if(mcAccessory!=null) {
				UMovieClipBase found=mcAccessory.FindByTag(strTag);
				if(found!=null) {
					// Stores the GameObject of the matched clip, not the clip component.
					rt[i]=found.gameObject;
				}
			}
		}
		return rt;
	}
	
}
