/*
 * Free-currency menu that loads its own prefab, writes a localised welcome text into the clip, and
 * labels each reward button with the egg count it offers. InitButton lets the base set the button
 * up first, then matches the button name against the name constants and writes "X" plus the
 * matching gain into that button's gain text clip.
 */
using UnityEngine;

using System.Collections.Generic;

    public class MenuFreeMoney : MenuBase
    {
        private const string BTN_BUY_FEATHERS = "btn_gratos";
        private const string BTN_LINK = "btn_lier";
        private const string BTN_LIKE = "btn_aimer";
        private const string BTN_FOLLOW = "btn_suivre";
        private const string BTN_DAILY = "btn_daily_connexion";

        private const string MC_TXT_GAIN_EGGS = "mc_gain_oeuf_offert";

        /// <summary>
        /// Gain amounts shown next to the link, like, follow and daily buttons.
        /// </summary>
        private const int GAIN_LINK_FACEBOOK = 1;
        private const int GAIN_LIKE_FACEBOOK = 2;
        private const int GAIN_FOLLOW_TWITTER = 3;
        private const int GAIN_DAILY = 4;

        private static Dictionary<string, int> gs;

        public MenuFreeMoney() : base(GUIConstants.MenuType.Bonus, "chicken_interface/CLIP_mc_selection_monnaie_gratuite_prefab")
        {
        }

        public override void SetParams(params object[] parameters)
        {
        }

        protected override void InitInterface()
        {
            Utils.SetClipText(guiMovieClip, "mc_txt_bienvenue", BulkyPix.Unity.UTextManager.GetText("txt__Info_labo"));
        }

        protected override void InitButton(GUIButton _button)
        {
            base.InitButton(_button);

            // For example the like button gets "X2"; the buy-feathers button and any name not
            // listed get no label.
            switch (_button.buttonName)
            {
                case BTN_BUY_FEATHERS:
                    break;

                case BTN_LINK:
                    Utils.SetClipText(_button.GetMovieClip(), MC_TXT_GAIN_EGGS, "X" + GAIN_LINK_FACEBOOK);
                    break;

                case BTN_LIKE:
                    Utils.SetClipText(_button.GetMovieClip(), MC_TXT_GAIN_EGGS, "X" + GAIN_LIKE_FACEBOOK);
                    break;

                case BTN_FOLLOW:
                    Utils.SetClipText(_button.GetMovieClip(), MC_TXT_GAIN_EGGS, "X" + GAIN_FOLLOW_TWITTER);
                    break;

                case BTN_DAILY:
                    Utils.SetClipText(_button.GetMovieClip(), MC_TXT_GAIN_EGGS, "X" + GAIN_DAILY);
                    break;
            }
        }
    }
