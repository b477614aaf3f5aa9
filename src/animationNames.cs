/*
 * Animation names as enum members, valued from zero in declaration order.
 */
using UnityEngine;
public enum animationNames
{
	idle_fight,
	fin_idle_fight,
	idle_cage,
	fin_idle_cage,
	fin_degaine,
	fin_course,
	animation_course,
	fin_coup_recu,
	fin_esquive,
	fin_blocage,
	fin_mort,
	fin_defaite,
	animation_defaite,
	fin_victoire,
	animation_coup_recu,
	animation_esquive,
	fin_attaque0,
	fin_attaque1,
	fin_attaque2,
	fin_attaque3,
	/// <summary>
	/// hit_attaque0 through hit_attaque3 hold values twenty to twenty-three.
	/// </summary>
	hit_attaque0,
	hit_attaque1,
	hit_attaque2,
	hit_attaque3,
	/// <summary>
	/// animation_attaque0 through animation_attaque3 hold values twenty-four to twenty-seven.
	/// </summary>
	animation_attaque0,
	animation_attaque1,
	animation_attaque2,
	animation_attaque3,//attaque special
	animation_blocage,
	animation_degaine_arme,
	animation_victoire,
	animation_mort,
}
