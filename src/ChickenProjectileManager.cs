/*
 * Spawns projectiles from a prefab through a static call; the first started instance supplies the
 * prefab, which must carry a ChickenProjectile component.
 */
using UnityEngine;

public class ChickenProjectileManager : MonoBehaviour 
{
	private static ChickenProjectileManager m_instance;
	public GameObject 	m_projectile;

	static private ChickenProjectileManager Instance
	{
		get{ return m_instance; }
		set{if(m_instance == null)m_instance = value;}
	}

	private void Start()
	{
	Instance = this;

	}

	public static void createProjectile(Vector3 m_start,ChickenGraphicsSWF m_goal, string a_label)
	{
		GameObject projectile = GameObject.Instantiate (Instance.m_projectile) as GameObject;
		projectile.GetComponent<ChickenProjectile>().Init(m_start,m_goal,a_label);
	}
}
