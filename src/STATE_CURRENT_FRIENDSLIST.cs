using UnityEngine;

//===============================================================================
// etat de la selection des amis. c est l etat qui determine quel type peut-on afficher
// friendlist_mixt signifie que les deux boutons sont sor 
// friendlist_interne signifie que le bouton internal est sur, visuellement
// friendlist_facebook signifie que le bouton facebook est sur
public enum STATE_CURRENT_FRIENDSLIST
{
		/// <summary>
		/// Mixed state shows both internal and Facebook friends, with both buttons on.
		/// </summary>
		FRIENDSLIST_MIXT,
		FRIENDSLIST_INTERNAL,
		FRIENDSLIST_FACEBOOK,
		FRIENDSLIST_REQUEST

}
