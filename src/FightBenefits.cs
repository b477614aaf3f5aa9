/*
 * Computes and holds the rewards of a fight: xp, two currencies, a rip flag, and which of three
 * potions were active. The reward constructor picks reward tables by fight type. It adjusts a win
 * by level difference, scales by the multipliers and clamps the results to zero or more. Only for
 * the current chicken in a single fight does it apply them itself through AffectBenefits.
 * AffectBenefits credits the stats and money, deducts the flagged potions, and refreshes potion
 * state when availability changes.
 */
using System;
using UnityEngine;

public class FightBenefits
{
	public int m_xp;
	public int m_lowPrice;
	public int m_HighPrice;
	public int m_rip;

	/// <summary>
	/// Index 0 is hulk, 1 fire, 2 resurrect; each entry is 1 if that potion type was enabled when
	/// the object was built, else 0.
	/// </summary>
	public int[] spentPotions = new int[3];

	/// <summary>
	/// Multipliers scale only xp and the low currency; high price and rip are stored as given.
	/// </summary>
	public FightBenefits(int a_xp, int a_lowPrice, int a_highPrice, int a_rip,int a_multiplicatorXP = 1,int a_multiplicatorFeather = 1)
	{
		m_xp = a_xp*a_multiplicatorXP;
		m_lowPrice = a_lowPrice*a_multiplicatorFeather;
		m_HighPrice = a_highPrice;
		m_rip = a_rip;
		clampValues();
		spentPotions[0] = MEProfile.IsPotionTypeEnable(typePotion.HULK) ? 1 : 0;
		spentPotions[1] = MEProfile.IsPotionTypeEnable(typePotion.FIRE) ? 1 : 0;
		spentPotions[2] = MEProfile.IsPotionTypeEnable(typePotion.RESURECT) ? 1 : 0;
	}

	/// <summary>
	/// Copies the source's potion flags instead of re-reading the profile, so they reflect when the
	/// source was built.
	/// </summary>
	public FightBenefits(FightBenefits a_copy)
	{
		m_xp = a_copy.m_xp;
		m_lowPrice = a_copy.m_lowPrice;
		m_HighPrice = a_copy.m_HighPrice;
		m_rip = a_copy.m_rip;
		clampValues();
		Array.Copy(a_copy.spentPotions, spentPotions, a_copy.spentPotions.Length);
	}

	/// <summary>
	/// Works out the rewards, and applies them at once for the player's own chicken in a single fight;
	/// the other fights are rewarded by their replay (ChickenFight.ReadFight).
	/// </summary>
	public FightBenefits(Chicken a_chicken, Chicken a_opponent, bool a_win, FightType a_type, int a_multiplicatorXP, int a_multiplicatorFeather)
	{
		int[] reward = null;
		int[] rewardLoss = null;
		int[] rewardLevelDiff = null;
		// Passed to AffectBenefits as its server-sync flag, so only SINGLE fights sync their
		// rewards to the server.
		bool minimize = false;
		switch(a_type)
		{
			case FightType.SINGLE:
				reward = Const.matchRewardDefault;
				rewardLoss = Const.matchRewardDefaultLoss;
				rewardLevelDiff = Const.matchRewardDefaultLevelDiff;
				minimize = true;
				break;
			case FightType.MULTI:
				reward = Const.matchRewardMulti;
				rewardLoss = Const.matchRewardMultiLoss;
				rewardLevelDiff = Const.matchRewardMultiLevelDiff;
				break;
			case FightType.DEATH:
			case FightType.DEATH_FRIENDS:
				reward = Const.matchRewardDeath;
				rewardLoss = Const.matchRewardDeathLoss;
				rewardLevelDiff = Const.matchRewardDeathLevelDiff;
				// Only a lost death fight sets rip to 1; every other case leaves the default 0.
				if(!a_win) m_rip = 1;
				break;
			default:
				reward = Const.matchRewardDefault;
				rewardLoss = Const.matchRewardDefaultLoss;
				rewardLevelDiff = Const.matchRewardDefaultLevelDiff;
				break;
		}

		if(a_win)
		{
			// Capped above at 2 but not below: opponent level 10 against own level 6 gives 2,
			// while 3 against 7 gives -4 and lowers the reward.
			int levelDiff = Mathf.Min(a_opponent.m_stats[ChickenStat.level] - a_chicken.m_stats[ChickenStat.level],2);
			m_xp = reward[0] + rewardLevelDiff[0] * levelDiff;
			m_lowPrice = reward[1] + rewardLevelDiff[1] * levelDiff;
			m_HighPrice = reward[2] + rewardLevelDiff[2] * levelDiff;
		}
		else
		{
			m_xp = rewardLoss[0];
			m_lowPrice = rewardLoss[1];
			m_HighPrice = rewardLoss[2];
		}

		spentPotions[0] = MEProfile.IsPotionTypeEnable(typePotion.HULK) ? 1 : 0;
		spentPotions[1] = MEProfile.IsPotionTypeEnable(typePotion.FIRE) ? 1 : 0;
		spentPotions[2] = MEProfile.IsPotionTypeEnable(typePotion.RESURECT) ? 1 : 0;

		// Scaling happens after the level adjustment and before clampValues, so a negative total
		// still ends at 0.
		m_xp *= a_multiplicatorXP;
		m_lowPrice *= a_multiplicatorFeather;
		clampValues();

		// Only the player's own chicken: the opponent's benefits go into the fight for its side, not this wallet.
		// A bluetooth fight (BLUETOOTH, or DEATH there) is rewarded by its replay on each device (ChickenFight.ReadFight).
		if(a_chicken == ChickenManager.Instance.CurrentChicken && a_type == FightType.SINGLE)
			AffectBenefits(a_chicken,minimize);
	}

	/// <summary>
	/// Overwrites the chicken's rip stat with m_rip, so applying a non-death reward sets it back to
	/// 0.
	/// </summary>
	public void AffectBenefits(Chicken _chicken, bool _synchServer=true)
	{
		_chicken.AffectStat(ChickenStat.xp,m_xp,false);
		ChickenManager.AddHighMoney(m_HighPrice,_synchServer);
		ChickenManager.AddLowMoney(m_lowPrice,_synchServer);

		_chicken.m_stats[ChickenStat.rip] = m_rip;

		bool spent = false;
		// True if any of the three potion entries is positive.
		for(int i=0;i<3;i++)
		{
			spent = spent || spentPotions[i] > 0;
		}

		if(spent)
		{
			// Enable states are captured before the decrement so a change can be detected
			// afterwards.
			bool oldHulkUsed = MEProfile.IsPotionHulkEnable;
			bool oldFireUsed = MEProfile.IsPotionFireEnable;
			bool oldRessurectUsed = MEProfile.IsPotionResurectEnable;

			MEProfile.PotionHulk -= spentPotions[0];
			MEProfile.PotionFire -= spentPotions[1];
			MEProfile.PotionResurect -= spentPotions[2];

			if(_synchServer)
			{
				HttpRequests.spendPotions(spentPotions[0], spentPotions[1], spentPotions[2],
					(string a_result) =>
					{
					},
					(string a_error) =>
					{
					} );
			}

			// EnablePotions is called only when at least one potion's enabled state changed after
			// the deduction.
			if(oldHulkUsed != MEProfile.IsPotionHulkEnable || oldFireUsed != MEProfile.IsPotionFireEnable || oldRessurectUsed != MEProfile.IsPotionResurectEnable)
			{
				ChickenManager.EnablePotions(MEProfile.IsPotionHulkEnable, MEProfile.IsPotionFireEnable, MEProfile.IsPotionResurectEnable, true);
			}
		}
	}

	/// <summary>
	/// Floors the three rewards at zero; there is no upper bound.
	/// </summary>
	void clampValues()
	{
		if(m_xp < 0) m_xp = 0;
		if(m_lowPrice < 0) m_lowPrice = 0;
		if(m_HighPrice < 0) m_HighPrice = 0;
	}

	/// <summary>
	/// Builds a three-line summary of xp and both currencies; rip and potions are left out.
	/// </summary>
	public string ToString()
	{
		return "Gain de "+m_xp+"XP\n" +m_lowPrice+" Plumes\n"+m_HighPrice+" Oeufs\n";
	}
}
