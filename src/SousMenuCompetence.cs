/*
 * Fills a chicken stats panel: name, HP text, energy and food gauges, and four skill gauges, each
 * driven by a GaugeManager added to its tagged clip. InitMenu runs once per root clip, adding the
 * gauges and refreshing. SetClipRoot clears the flag so a new root gets its own gauges, and
 * SetChicken refreshes with the new chicken. ShowBonus previews stat gains on the skill gauges.
 * ShowGain plays a floating number next to the gauge or text of the stat that changed and blinks
 * that gauge.
 */
using UnityEngine;
using System.Collections.Generic;

using BulkyPix.Unity;

public class SousMenuCompetence
{
    private const string TXT_NAME_CHICKEN 			= "mc_txt_name_poulet";
    private const string TXT_HP 					= "mc_hp";
    private const string MC_ENERGIE 				= "mc_jauge_energie";
    private const string MC_FOOD 					= "mc_jauge_faim";
	private const string BASE_GAUGE_COMP			= "mc_jauge_comp";

    private const float DECAL_Z_FX_NUMBER = 0.0f;
    private static readonly Vector3 POSITION_BONUS_HP       = new Vector3(50,0,0); // must be added to a position where hp number is located in the current skill sub menu

    private UMovieClip m_root = null;
    private Chicken m_chickenToShow = null;
    
	/// <summary>
	/// Holds one gauge per entry of TabCompStats, in the same order.
	/// </summary>
	private GaugeManager[]	m_gaugeStatTab	= new GaugeManager[TabCompStats.Length];
	private GaugeManager 	m_gaugeEnergie;
	private GaugeManager 	m_gaugeFood;
	private UMovieClip		m_clipEnergie;
	private UMovieClip		m_clipFood;
	private UMovieClip		m_fxBlink;
    /// <summary>
    /// This order fixes which gauge clip each skill uses; index 0 takes the gauge tagged with
    /// suffix 01.
    /// </summary>
    private static readonly ChickenStat[] TabCompStats     = { ChickenStat.strength, ChickenStat.stamina, ChickenStat.speed, ChickenStat.agility };   
    private bool m_buffed = true;
    /// <summary>
    /// One effect slot per EnumFx value, created on first use and reused afterwards.
    /// </summary>
    FxViewer[]                          m_fxNumber                  = new FxViewer[7];

    bool                                m_isInit                    = false;
    enum EnumFx
    {
        Energy = 0,
        Food,
        HP,
        Strength,
        Stamina,
        Speed,
        Agility
    }
    /// <summary>
    /// Maps each skill stat to its effect slot; fatigue, moral and HP are handled by name in
    /// ShowGain.
    /// </summary>
    readonly static Dictionary<ChickenStat, EnumFx> DicoStat;
    static SousMenuCompetence()
    {
        DicoStat = new Dictionary<ChickenStat, EnumFx>();
        DicoStat.Add(ChickenStat.strength, EnumFx.Strength);
        DicoStat.Add(ChickenStat.stamina, EnumFx.Stamina);
        DicoStat.Add(ChickenStat.speed, EnumFx.Speed);
        DicoStat.Add(ChickenStat.agility, EnumFx.Agility);
    }

	public SousMenuCompetence(UMovieClip menuClip, Chicken chickenToShow = null, bool _buffed = true)
    {
        m_isInit = false;
        m_root                      = menuClip;
		m_chickenToShow				= chickenToShow;
		
		for (int i = 0; i < TabCompStats.Length; i++)
		{
			m_gaugeStatTab[i] = null;
		}
        
        m_buffed = _buffed;
        InitMenu();
    }
	
	public bool Visible {
		get{
			if(m_root != null)
				return m_root.Visible;
			else
				return false;
		}
		set{
			if(m_root != null)
				m_root.Visible = value;
		}
	}

    public void SetChicken(Chicken toShow)
    {
        m_chickenToShow = toShow;
        InitMenu();
        Refresh();
    }
	
	public void SetClipRoot(UMovieClip clipRoot)
	{
		m_root = clipRoot;
        m_isInit = false;
        InitMenu();
	}
	
	public void ShowBonus(Dictionary<ChickenStat,int> _listBonus)
    {      
        int index = 0;
        foreach (ChickenStat stat in TabCompStats)
        {
            // A stat with a bonus shows its current and boosted values, both unbuffed and divided
            // by 100; strength 40 with a bonus of 10 gives 0.4 and 0.5. Other stats show only
            // their current value.
            if (_listBonus.ContainsKey(stat))
            {
                float buffedValue = (float)m_chickenToShow.GetStat(stat, false) / 100f;
                float valueWin = ((float)m_chickenToShow.GetStat(stat, false) + (float)_listBonus[stat]) / 100f;
                m_gaugeStatTab[index].SetWinValues(buffedValue, valueWin);
            }
            else
            {
                float unBufferedValue = (float)m_chickenToShow.GetStat(stat, false) / 100f;
                m_gaugeStatTab[index].SetBarValues(unBufferedValue);
            }
            index++;
        }
    }

    public void ShowGain(ChickenStat _typeGain, int _valueGain)
    {
        // Fatigue goes to the energy gauge and moral to the food gauge. HP has no gauge, so its
        // number appears next to the HP text, offset by POSITION_BONUS_HP.
        if (_typeGain == ChickenStat.fatigue)
        {
            ShowGainGameObject(m_gaugeEnergie.gameObject, Vector3.zero, _valueGain, EnumFx.Energy);            
            m_gaugeEnergie.Blink(2);
        }
        else if (_typeGain == ChickenStat.moral)
        {
            ShowGainGameObject(m_gaugeFood.gameObject, Vector3.zero, _valueGain, EnumFx.Food);
            m_gaugeFood.Blink(2);
        }
        else if (_typeGain == ChickenStat.HP)
        {
            ShowGainGameObject(m_root.FindByTag(TXT_HP).gameObject, POSITION_BONUS_HP, _valueGain, EnumFx.HP);
        }
        else
        { 
            int index = System.Array.IndexOf(TabCompStats, _typeGain);
            // Any other stat not listed in TabCompStats shows nothing.
            if (index != -1)
            {
                ShowGainGameObject(m_gaugeStatTab[index].gameObject, Vector3.zero, _valueGain, DicoStat[_typeGain]);
                m_gaugeStatTab[index].Blink(2);
            }
        }
    }

    private void ShowGainGameObject( GameObject _obj, Vector3 _position, int _valueGain, EnumFx _typeGauge)
    {
        // The effect is placed under the target's parent at the given offset. Later gains for the
        // same slot only move and replay it.
        if (m_fxNumber[(int)_typeGauge] == null)
        {
            var myFx = new GameObject("FXGainGauge");
            m_fxNumber[(int)_typeGauge] = myFx.AddComponent<FxViewer>();
            m_fxNumber[(int)_typeGauge].Init("Models/1024x768/fx/CLIP_mc_fx_bonus", _obj.transform.parent, _position, 13, DECAL_Z_FX_NUMBER);
            m_fxNumber[(int)_typeGauge].Scale(.5f, .5f);
        }
        else
            m_fxNumber[(int)_typeGauge].SetPosition(_obj.transform.parent, _position, DECAL_Z_FX_NUMBER);
        // set text
        Utils.SetClipText(m_fxNumber[(int)_typeGauge].GetMovieClip(), "mc_txt_fx_bonus", _valueGain.ToString());

        // animation
        m_fxNumber[(int)_typeGauge].Play();
    }

    private void InitMenu()
    {
        // Later calls return here until SetClipRoot resets the flag, so gauges are not added twice
        // to one clip.
        if (m_isInit) return;
        m_isInit = true;
        if (m_root != null)
        {
            m_clipEnergie	=	m_root.FindByTag(MC_ENERGIE) as UMovieClip;
            m_clipFood		=	m_root.FindByTag(MC_FOOD) as UMovieClip;

            if(m_clipEnergie != null)
			{
				m_gaugeEnergie = m_clipEnergie.gameObject.AddComponent<GaugeManager>();
			}
			if(m_clipFood != null)
			{
				m_gaugeFood = m_clipFood.gameObject.AddComponent<GaugeManager>();
			}
            for (int i = 0; i < TabCompStats.Length; i++)
            {
				int index	= i + 1;
                // Each tag is the base name plus a two-digit number counted from 1: skill 0 uses
                // "mc_jauge_comp01" and skill 3 uses "mc_jauge_comp04".
                m_gaugeStatTab[i] = ((UMovieClip)  m_root.FindByTag(BASE_GAUGE_COMP + ((index<10?"0":string.Empty)+ index))).gameObject.AddComponent<GaugeManager>();
            }

			Refresh();
        }
    }

	public void RefreshName()
	{
		string chickenName = string.Empty;
		if (m_chickenToShow != null)
			chickenName = m_chickenToShow.m_name;
		Utils.SetClipText(m_root, TXT_NAME_CHICKEN, chickenName);
	}
    
	public void Refresh()
    {
        // Nothing is updated until a chicken is set.
        if (m_chickenToShow == null) return;
        
        RefreshName();
        if(m_root)
			Utils.SetClipText(m_root , TXT_HP, m_chickenToShow.GetStat(ChickenStat.HP, m_buffed).ToString());
        
		if(m_clipEnergie)
			Utils.SetClipText(m_clipEnergie, m_chickenToShow.GetStatValue(ChickenStat.fatigue, false));
		if(m_gaugeEnergie != null)
		{
			int e = m_chickenToShow.GetStat(ChickenStat.fatigue, false);
			// Fatigue fills the energy gauge as a tenth of its value, so 5 gives 0.5. Moral and
			// the skills use hundredths, so 60 gives 0.6.
			float crib =  e / 10f;
			m_gaugeEnergie.SetBarValues(crib);
		}
        
		if(m_clipFood)
			Utils.SetClipText(m_clipFood, m_chickenToShow.GetStatValue(ChickenStat.moral, false));
		if(m_gaugeFood != null)
		{
			float multitude =  m_chickenToShow.GetStat(ChickenStat.moral, false) / 100f;
			m_gaugeFood.SetBarValues(multitude);
		}

		for (int i = 0; i < TabCompStats.Length; i++)
        {
            // Skills and HP use m_buffed, chosen in the constructor, while energy and food always
            // use unbuffed values.
            int stat = m_chickenToShow.GetStat(TabCompStats[i], m_buffed);
			m_gaugeStatTab[i].SetBarValues(stat / 100f);
        }
    }
}
