/*
 * Obstacle that adds its own trigger box and rigidbody. Each frame it checks the main camera's
 * view, and once it has been seen and then leaves that view, it asks its parents to destroy it.
 */
using UnityEngine;
using BulkyPix.Unity;


public class Barriere : MonoBehaviour
{
	public static readonly string[] BARRIERE_TYPE = { "mc_obstacle1", "mc_obstacle2", "mc_obstacle3" };

	private BulkyPix.Unity.UMovieClip m_clip;
	private BoxCollider m_box;
	private bool m_firstVisible;
	
	void Awake()
	{
		m_box = gameObject.AddComponent<BoxCollider>();
		m_box.size = new Vector3(150,150,1);
		m_box.isTrigger = true;
		
		Rigidbody body = gameObject.AddComponent<Rigidbody>();
		body.detectCollisions = true;
		body.useGravity = false;
		body.isKinematic = false;
		
		m_clip = GetComponent<UMovieClip>();
		m_firstVisible = false;
	}

	void Start ()
	{

	}
	
	void Update ()
	{
		
		// The bounds are centred on the position and sized from the box alone, so the transform's
		// scale is ignored.
		bool visible = GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(Camera.main),(new Bounds(transform.position, m_box.size)));	
		if(!m_firstVisible)
		{
			m_firstVisible = visible;
		}
		else if(!visible)
			SendMessageUpwards("DestroyBarriere", this);
	}
}
