/*
 * Shows the outcome of a training session: the chicken model, its level panel, and gauges for the
 * stats it gained and lost. SetParams must supply the chicken and the gain and loss dictionaries
 * before EndInitInterface runs, because that method reads all three. The chicken viewer is placed
 * where a placeholder clip sits, and the placeholder's layer is hidden. Gains fill the first two
 * stat slots and losses fill the third. Each gauge animates between the stat before and after the
 * change, scaled down by 100.
 */
using UnityEngine;
using System.Collections.Generic;

using BulkyPix.Unity;


public class PopupTrainingResult : PopupBase
{
	private const string						LAYER_FAKE_CHICKEN			= "layer_fake_poulet";
	private const string						MC_FAKE_CHICKEN				= "mc_fake_poulet";
	private const string						MC_ENCART_LEVEL				= "mc_encart_level";
	private const string						TRAINING_GAIN				= "mc_encart_trainning_gain_comp";
	private const string						BTN_VALID					= "btn_valid";
	private const string						MC_GAUGE_1					= "mc_jauge_comp01";
	private const string						MC_GAUGE_2					= "mc_jauge_comp02";
	private const string						MC_GAUGE_3					= "mc_jauge_comp03";
	private const string						MC_COMP_1					= "mc_elements_comp01";
	private const string						MC_COMP_2					= "mc_elements_comp02";
	private const string						MC_COMP_3					= "mc_elements_comp03";
	
	/// <summary>
	/// Maps each stat to the state name that shows its icon. A stat missing from this map hides its
	/// slot.
	/// </summary>
	private static readonly Dictionary<ChickenStat, string> StatFrame = new Dictionary<ChickenStat, string>()
	{
		{ChickenStat.agility, "comp_apprentissage"},
		{ChickenStat.speed, "comp_vitesse"},
		{ChickenStat.stamina, "comp_defense"},
		{ChickenStat.strength, "comp_attaque"},
		{ChickenStat.HP, "comp_vie"},
	};
	
	
	private ChickenViewer						m_chickenView			= null;
	private Chicken								m_currentChicken		= null;
	private UMovieClip							m_symboleGauge1			= null;
	private UMovieClip							m_symboleGauge2			= null;
	private UMovieClip							m_symboleGauge3			= null;
	private GaugeManager						m_gauge1				= null;
	private GaugeManager						m_gauge2				= null;
	private GaugeManager						m_gauge3				= null;
	/// <summary>
	/// Set by SetParams, these map each changed stat to the points it gained or lost.
	/// </summary>
	private Dictionary<ChickenStat, int>		m_statsGain = null;
	private Dictionary<ChickenStat, int>		m_statsLoss = null;
	
	public PopupTrainingResult()
		:base(GUIConstants.PopupType.TrainingResult, "chicken_popups_interface/mc_popup_entrainement_prefab") {}
	
	/// <summary>
	/// Removes any leftover ChickenViewer and hides the placeholder layer. EndInitInterface still
	/// reads the placeholder clip's position.
	/// </summary>
	protected override void InitInterface()
	{
		base.InitInterface();
		Utils.RemoveChildren<ChickenViewer>(transform);
		((UMovieClipLayer)guiMovieClip.GetLayer(LAYER_FAKE_CHICKEN)).Visible = false;
	}
	
	protected override void InitButton(GUIButton _button)
	{
		base.InitButton(_button);
	}
	
	/// <summary>
	/// Expects the chicken, the gains and the losses in that order. With fewer than three values
	/// the fields keep their old values, and a value of the wrong type becomes null through the as
	/// cast.
	/// </summary>
	public override void SetParams(params object[] _parameters)
	{
		if (_parameters.Length < 3)
			return;
		
		m_currentChicken = _parameters[0] as Chicken;
		m_statsGain = _parameters[1] as Dictionary<ChickenStat, int>;
		m_statsLoss = _parameters[2] as Dictionary<ChickenStat, int>;
	}
	
	protected override void EndInitInterface()
	{
		base.EndInitInterface();
		
		SousMenuLevel level = guiMovieClip.FindByTag(MC_ENCART_LEVEL).gameObject.AddComponent<SousMenuLevel>();
		level.SetChickenInformation(m_currentChicken);
		
		UMovieClipBase fakeClip = guiMovieClip.FindByTag(MC_FAKE_CHICKEN);
		GameObject o = new GameObject();
		m_chickenView = o.AddComponent<ChickenViewer>();
		// The viewer is created at the placeholder clip's world position.
		m_chickenView.SetParameters(m_currentChicken, transform, new Vector3(fakeClip.transform.position.x,fakeClip.transform.position.y,fakeClip.transform.position.z), 15, false, true, -10f);
		
		
		UMovieClip mc_encart_training = guiMovieClip.FindByTag(TRAINING_GAIN) as UMovieClip;
		GaugeManager gauge1 = mc_encart_training.FindByTag(MC_GAUGE_1).gameObject.AddComponent<GaugeManager>();
		GaugeManager gauge2 = mc_encart_training.FindByTag(MC_GAUGE_2).gameObject.AddComponent<GaugeManager>();
		GaugeManager gauge3 = mc_encart_training.FindByTag(MC_GAUGE_3).gameObject.AddComponent<GaugeManager>();
		
		UMovieClip comp1 = mc_encart_training.FindByTag(MC_COMP_1) as UMovieClip;
		UMovieClip comp2 = mc_encart_training.FindByTag(MC_COMP_2) as UMovieClip;
		UMovieClip comp3 = mc_encart_training.FindByTag(MC_COMP_3) as UMovieClip;
		
		// There are two slots for gains and one for losses. Any entries beyond that are not shown.
		GaugeManager[] lossGauges		= { gauge3 };
		GaugeManager[] winGauges		= { gauge1, gauge2 };
		UMovieClip[] lossClips			= { comp3 };
		UMovieClip[] winClips			= { comp1, comp2 };
		
		// The dictionary's key order decides which gained stats fill the two slots.
		List<ChickenStat> winStats		= new List<ChickenStat>(m_statsGain.Keys);
		
		for (int i = 0; i < winGauges.Length; ++i)
		{
			UMovieClip clip						= winClips[i];
			GaugeManager gauge					= winGauges[i];
			
			// The Count test comes first so winStats is never indexed past its end. A stat without
			// a frame hides its slot, and the next stat does not move into it.
			if (m_statsGain.Count <= i || !(StatFrame.ContainsKey(winStats[i])))
			{
				clip.Visible						= false;
				gauge.Visible						= false;
			}
			else
			{
				ChickenStat stat						= winStats[i];
				clip.Visible							= true;
				clip.SetState(StatFrame[stat]);
				
				// Stats are divided by 100 to give a gauge fraction. For example, a stat of 45
				// that gained 5 animates from 0.40 to 0.45.
				float previousValue						= (float)(m_currentChicken.m_stats[stat] - m_statsGain[stat]) / 100f;
				float currentValue						= (float)(m_currentChicken.m_stats[stat]) / 100f;
				gauge.SetWinValues(previousValue, currentValue);
			}
		}
		
		List<ChickenStat> lossStats			= new List<ChickenStat>(m_statsLoss.Keys);
		
		for (int i = 0; i < lossGauges.Length; ++i)
		{
			UMovieClip clip						= lossClips[i];
			GaugeManager gauge					= lossGauges[i];
			
			if (m_statsLoss.Count <= i || !(StatFrame.ContainsKey(lossStats[i])))
			{
				clip.Visible						= false;
				gauge.Visible						= false;
			}
			else
			{
				ChickenStat stat						= lossStats[i];
				clip.Visible							= true;
				clip.SetState(StatFrame[stat]);
				
				// For a loss the gauge runs from the stored value plus the loss down to the stored
				// value: a stat of 30 with a loss of 10 goes from 0.4 to 0.3.
				float previousValue						= (float)(m_currentChicken.m_stats[stat] + m_statsLoss[stat]) / 100f;
				float currentValue						= (float)(m_currentChicken.m_stats[stat]) / 100f;
				gauge.SetLossValues(previousValue, currentValue);
			}
		}
	}
}
