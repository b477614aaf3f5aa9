/*
 * Flies a projectile from a start point toward a target graphic, following it each frame; on
 * arrival it sets the target's state to hit, starts its hit coroutine once and destroys itself.
 */
using UnityEngine;

public class ChickenProjectile : MonoBehaviour {

	private ChickenGraphicsSWF 		m_goal;
	private bool 					m_init;
	private Vector3					m_goalPos;
	private float 					dist;

	void Start () 
	{

	}

	public void Init(Vector3 Start, ChickenGraphicsSWF Goal,string a_label)
	{
		transform.position = Start;
		m_goal = Goal;
		m_goalPos = new Vector3(Goal.transform.position.x, transform.position.y, Goal.transform.position.x);
		dist = Vector3.Distance(m_goal.transform.position,Start);
		m_init = true;
	}

	// Update is called once per frame
	void Update () 
	{
		if (m_init)
		{
			// Speed is dist / 0.325 units per second, so a stationary target is reached in about
			// 0.325 s at any distance; dist 6.5 gives 20 units per second. A zero dist hits on the
			// first frame.
			if (Vector3.Distance(m_goal.transform.position, transform.position) > Time.deltaTime * dist / 0.325f) {
				transform.position += Time.deltaTime * ((m_goal.transform.position-transform.position).normalized)* dist / 0.325f;
			}
			else
			{
				m_goal.m_actualState = state.HIT;
				if(!m_goal.triggerhit)
				{
					m_goal.triggerhit = true;
					m_goal.StartCoroutine(m_goal.Hit(false));
				}
				m_goal.Hit(false);
				GameObject.Destroy(this.gameObject);
			}
		}
	}
}
