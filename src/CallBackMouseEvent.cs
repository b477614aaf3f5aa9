using UnityEngine;

// Méthode déléguée de type MouseEventMethod
	public delegate bool CallBackMouseEvent();
