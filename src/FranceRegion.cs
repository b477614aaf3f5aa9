using UnityEngine;

//"1" : "Alsace",
//"2" : "Aquitaine",
//"3" : "Auvergne",
//"4" : "Bourgogne",
//"5" : "Bretagne",
//"6" : "Centre",
//"7" : "Champagne-Ardenne",
//"8" : "Corse",
//"9" : "Franche-Comté",
//"10" : "Guadeloupe",
//"11" : "Guyane",
//"12" : "Ile-de-France",
//"13" : "Languedoc-Roussillon",
//"14" : "Limousin",
//"15" : "Lorraine",
//"16" : "Martinique",
//"17" : "Mayotte",
//"18" : "Midi-Pyrénées",
//"19" : "Nord-Pas-de-Calais",
//"20" : "Basse-Normandie",
//"21" : "Haute-Normandie",
//"22" : "Pays de la Loire",
//"23" : "Picardie",
//"24" : "Poitou-Charentes",
//"25" : "Provence-Alpes-Côte d'Azur",
//"26" : "Réunion",
//"27" : "Rhône-Alpes",
//"28" : "Autres"

public enum FranceRegion
{
    /// <summary>
    /// Ordinals start at 0 while the commented table starts at 1, so a table key equals the ordinal
    /// plus one; for example "12" is REGION_ILE_DE_FRANCE, ordinal 11.
    /// </summary>
    REGION_ALSACE = 0,
    REGION_AQUITAINE,
    REGION_AUVERGNE,
    REGION_BOURGOGNE,
    REGION_BRETAGNE,
    REGION_CENTRE,
    REGION_CHAMPAGNE_ARDENNE,
    REGION_CORSE,
    REGION_FRANCHE_COMTE,
    REGION_GUADELOUPE,
    REGION_GUYANE,
    REGION_ILE_DE_FRANCE,
    REGION_LANGUEDOC_ROUSSILLON,
    REGION_LIMOUSIN,
    REGION_LORRAINE,
    REGION_MARTINIQUE,
    REGION_MAYOTTE,
    REGION_MIDI_PYRENEES,
    REGION_NORD_PAS_DE_CALAIS,
    REGION_BASSE_NORMANDIE,
    REGION_HAUTE_NORMANDIE,
    REGION_PAYS_DE_LA_LOIRE,
    REGION_PICARDIE,
    REGION_POITOU_CHARENTE,
    REGION_PROVENCE_ALPES_COTE_D_AZUR,
    REGION_REUNION,
    REGION_RHONE_ALPES,
    /// <summary>
    /// Catch-all region, listed last as "28" in the table.
    /// </summary>
    REGION_AUTRES
}
