/*
 * Language choices with AUTO at 0, so FR through DUT take 1 to 11.
 */
using UnityEngine;

	public enum LANGUAGES{ 
		AUTO,
		FR,
		EN,
		DE, 
        ES, 
        IT, 
        KOR, 
        CHI, 
        JAP,
        RUS,
        PT,
        DUT
	}
