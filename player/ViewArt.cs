// The part of the views' missing art that screens dereference before any lookup: the buttons a view holds and a
// screen keeps from its InitButton (e.g. paging arrows), and what a mini-game finds with FindAllByTag or by name
// (a pause popup's buttons, the worms in their layer). Each is placed in the blank view as the renderer stand-in
// places a looked-up element, so InterfaceBase.Init finds and wires it. "a/b" is b inside a, "layer_*" a layer,
// "txt" a text field.
using System.Collections.Generic;
using System.Linq;
using BulkyPix.Unity;
using UnityEngine;

public static class ViewArt
{
	static readonly Dictionary<string, string[]> s_buttons = new Dictionary<string, string[]>
	{
		["CLIP_mc_selection_monnaie_prefab"] = new[] { "btn_fleche_monnaie01", "btn_fleche_monnaie02", "btn_gratos",
			"btn_achat_more_oeuf01", "btn_achat_more_oeuf02", "btn_achat_more_oeuf03", "btn_achat_more_oeuf04", "btn_achat_more_oeuf05", "btn_achat_more_oeuf06" },
		// The button's element that holds a text field (the offers' gain labels).
		["CLIP_mc_selection_monnaie_gratuite_prefab"] = new[] { "btn_lier/mc_gain_oeuf_offert/txt", "btn_aimer/mc_gain_oeuf_offert/txt",
			"btn_suivre/mc_gain_oeuf_offert/txt", "btn_daily_connexion/mc_gain_oeuf_offert/txt" },
		["CLIP_mc_leaderboard_prefab"] = new[] { "btn_fleche_monnaie01", "btn_fleche_monnaie02" },
		["CLIP_mc_ecran_selection_arme_prefab"] = new[] { MenuBase.BTN_POTION_1, MenuBase.BTN_POTION_2, MenuBase.BTN_POTION_3 },
		["mc_popup_astuces_prefab"] = new[] { "btn_passer" },
		// The victory popup's share button, which arms the share on close (PopupBase.InitButton).
		["mc_popup_victoire_prefab"] = new[] { PopupBase.BTN_SHARE },
		["minijeu_course_root"] = new[] { "mc_popup_pause/btn_reprendre_jeu", "mc_popup_pause/btn_retour_02" },
		["chicken_amyne_root"] = new[] { "mc_popup_pause/btn_reprendre_jeu", "mc_popup_pause/btn_retour_02",
			"layer_worms/mc_worms/mc_anim_worms_bad", "layer_worms/mc_worms/mc_anim_worms_good" },
		// The text fields and slot whose editors or buttons a screen makes as it opens.
		["CLIP_mc_login_prefab"] = new[] { "btn_login", "btn_mdp" },
		["CLIP_mc_creation_compte_prefab"] = new[] { "btn_entrer_nom", "btn_entrer_email", "btn_mdp", "btn_confirm_mdp" },
		["CLIP_mc_login_facebook_prefab"] = new[] { "btn_login", "btn_login_facebook", "btn_mdp" },
		["CLIP_mc_ecran_facebook_prefab"] = new[] { "btn_opposants01", "btn_affronter" },
		// The tournament bracket's match slots, read as the view opens.
		["CLIP_mc_ecran_tournoi_prefab"] = new[] { "btn_vs1", "btn_vs2", "btn_vs3", "btn_vs4", "btn_vs5", "btn_vs6", "btn_vs7", "btn_vs8",
			"btn_quart_finale1", "btn_quart_finale2", "btn_quart_finale3", "btn_quart_finale4", "btn_demi_finale1", "btn_demi_finale2", "btn_finale1" },
		// The custo screen's part buttons and arrows, which MenuEvolution reads every frame.
		["CLIP_mc_ecran_custo_prefab"] = new[] { "btn_body", "btn_eyes", "btn_bec", "btn_crete", "btn_pattes", "btn_fleches_barbes01",
			"btn_fleches_barbes02", "btn_fleche_crete01", "btn_fleche_crete02", "btn_fleche_pattes01", "btn_fleche_pattes02" },
		// The hatch popup's egg (its crack animation below).
		["mc_popup_eclosion_oeuf"] = new[] { "oeuf/mc_oeuf_poulet" },
	};

	public static void Place(GameObject view)
	{
		if (s_buttons.TryGetValue(view.name, out string[] buttons))
			foreach (string[] path in buttons.Select(b => b.Split('/')))
			{
				UMovieClip clip = view.GetComponent<UMovieClip>();
				foreach (string name in path)
					if (name == "txt") new GameObject("txt").AddComponent<UMovieClipText>().transform.parent = clip.transform;
					else clip = name.StartsWith("layer_") ? clip.GetLayer(name) : (UMovieClip)clip.FindByTag(name);
				// The egg's crack animations, which the hatch popup times.
				if (clip.name == "mc_oeuf_poulet")
					clip.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "etat_anim", length = 0.5f };
			}
		if (view.name == "CLIP_mc_ecran_custo_prefab")
			ColourBars((UMovieClip)view.GetComponent<UMovieClip>().FindByTag("mc_encart_custo"));
	}

	// The custo screen's colour bars (SousMenuColors): each bar's ends, mc_debut_* and mc_fin_* (GUI x 312 and 712; the
	// hue bar at GUI y 600, the white/black bar at 650), and between them the bar's surface on layer 13 (the menus'
	// picking layer), one unit in front as a button's collider, which the view's z scale of 5 puts 5 units from the
	// camera: a touch on it picks the bar, and the knob follows the touch's x along it.
	static void ColourBars(UMovieClip encart)
	{
		Camera camera = GameObject.FindGameObjectWithTag("BulkyCamera").GetComponent<Camera>();
		foreach ((string bar, float y) in new[] { ("multi", 600f), ("nb", 650f) })
		{
			UMovieClip clip = (UMovieClip)encart.FindByTag("btn_barre_" + bar);
			Vector3 start = camera.ScreenToWorldPoint(new Vector3(312, Screen.height - y, 5)), end = camera.ScreenToWorldPoint(new Vector3(712, Screen.height - y, 5));
			clip.FindByTag("mc_debut_" + bar).transform.position = new Vector3(start.x, start.y, 1);
			clip.FindByTag("mc_fin_" + bar).transform.position = new Vector3(end.x, end.y, 1);
			GameObject surface = new GameObject("surface") { layer = 13 };
			surface.transform.parent = clip.transform;
			surface.transform.position = new Vector3((start.x + end.x) / 2, start.y, 1);
			// 20 pixels high
			surface.AddComponent<BoxCollider>().size = new Vector3(end.x - start.x, (end.x - start.x) / 20, 0);
		}
	}
}
