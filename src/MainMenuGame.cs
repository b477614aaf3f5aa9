/*
 * Main menu with two centred buttons, each loading one mini-game scene.
 */
using UnityEngine;

public class MainMenuGame : MonoBehaviour
{
	void OnGUI()
	{
		float width = Screen.width/2.0f;
		float widthBouton = 250;

		// Left edge that centres the button: an 800-pixel-wide screen gives 400 - 125 = 275.
		float posXBouton = width - (widthBouton/2.0f);
	
		if(GUI.Button(new Rect(posXBouton, 280, widthBouton, 50), "Run Chiken RuuUUUNN !!!"))
		{
			MiniGameBase.LaunchGame(MiniGameBase.GameType.RUN_CHICKEN);
		}
		
		if(GUI.Button(new Rect(posXBouton, 350, widthBouton, 50), "Eat Them All !"))
		{
			MiniGameBase.LaunchGame(MiniGameBase.GameType.EAT_THEM_ALL);
		}
	}
}
