using UnityEngine;

/// <summary>
/// When an ability becomes active.
/// </summary>
public enum AbilityLife 
{ 
	PERMANENT,  //Est active en permanence depuis sa création
	BEGINNING,  //Est active depuis le debut de chaque combat
	PROBABILITY,//Est active en tiant au sort au debut de chaque combat
	FIGHTENDING,//Est active depuis la fin de chaque combat
	CONDITION, 	//dépend d'une condition
	ACCESSORY, 	//dépend d'un accessoire
}
