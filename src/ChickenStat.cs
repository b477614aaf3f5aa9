using UnityEngine;

public enum ChickenStat
{
    //Cette classe liste les differentes statistiques des poulets et leur attribue un numéro.
    //Pour pouvoir mettre à jour ou modifier une donnée sur le poulet plus simplement, pour pouvoir retrouver ou non un poulet, si une de ses statistiques a changé.
    //C'est egalement une facon de se rappeler de l'endroit ou il y a une statistique stockée
    id, //0
    /// <summary>
    /// The numbers after each entry are the ordinals used to look stats up. Inserting or reordering
    /// an entry shifts every number after it.
    /// </summary>
    user_id, //1
    category, //2
    type, //3
    level,  //4
    last_level,//5
    xp, //6
    dodge,//7
    block,//8
    counter,//9
    counter_attack,//10
    double_attack,//11
    multiple_attack,//12
    undodge,//13
    HP,//14
    currentHP,//15
    strength,//16
    stamina,//17
    weight,//18
    moral,//19
    evaluation,//20
    intelligence,//21
    speed,//22
    agility,//23
    fatigue,//24
    plumage,//25
    rip,//26
    /// <summary>
    /// new_menu carries no number comment; its ordinal is 27.
    /// </summary>
    new_menu
}
