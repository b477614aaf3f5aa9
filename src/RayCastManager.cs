using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Casts the current touch ray from the camera tagged "BulkyCamera" and caches the result per layer
/// mask until the ray is rebuilt.
/// </summary>
public class RayCastManager : MonoBehaviour
{
    private static RayCastManager m_Instance = null;
    public static RayCastManager Instance { get { return m_Instance; } }
    public Dictionary<int, RaycastHit> RayCastList = new Dictionary<int, RaycastHit>();
    public Dictionary<int, bool> HasHitList = new Dictionary<int, bool>();

    private Ray m_MouseRay;
    private Camera m_m_camera = null;

    private Vector3 m_lastMousePosition = Vector3.zero;

    private Camera m_BulkyCamera
    {
        get
        {
            if (m_m_camera == null)
            {
                GameObject MainCamera = GameObject.FindGameObjectWithTag("BulkyCamera");
                // Throws if no object carries the "BulkyCamera" tag.
                m_m_camera = MainCamera.GetComponent<Camera>();
            }
            return m_m_camera;
        }
    }

    /// <summary>
    /// Unity function
    /// Called when the script is called
    /// </summary>
    private void Awake()
    {
        m_Instance = this;
    }

    /// <summary>
    /// Create Mouse Ray
    /// </summary>
	public void ComputeMouseRay()
	{
        // Without a touch the last stored position is reused, which after ResetMousePos is the
        // off-screen point (-1, -1).
        if (Input.touchCount > 0)
        {
            Vector2 test = Input.touches[0].position;
            m_lastMousePosition = new Vector3(test.x, test.y, 0.0f);
        }
		// The cache belongs to the previous ray, so it is emptied before the new ray is built.
		ClearDictionnary();
        m_MouseRay = m_BulkyCamera.ScreenPointToRay(m_lastMousePosition);
	}

    public void ResetMousePos()
    {
        m_lastMousePosition = new Vector3(-1, -1, 0);
    }
    /// <summary>
    /// Reset Raycast and Collide list
    /// </summary>
    private void ClearDictionnary()
    {
        RayCastList.Clear();
        HasHitList.Clear();
    }

    /// <summary>
    /// Get Raycast and BoolCollide for a specifique layermask<br/>
    /// If raycast already made, get raycast from memory<br/>
    /// Result :
    /// RayCastList or HasHitList or Both use a [Dictionnary call list] to resume raycast
    /// </summary>
    /// <param name="layerMask">Layer used to make raycast</param>
    /// <param name="hit"> Returned value</param>
    public bool GetRayCastHit(int layerMask, out RaycastHit hit)
    {
        // Zero or negative masks report no hit without casting, which covers the unset layer ID of
        // -1.
        if (layerMask <= 0)
        {
            hit = new RaycastHit();
            return false;
        }
        // Rebuilding the ray clears the cache, so each call here casts again and the cache lookup
        // below never hits.
        ComputeMouseRay();

        if (RayCastList.ContainsKey(layerMask))
            hit = RayCastList[layerMask];
        else
        {
            // Rays are limited to 1000 units from the camera.
            bool result = Physics.Raycast(m_MouseRay, out hit, 1000, layerMask);
            HasHitList.Add(layerMask, result);
            RayCastList.Add(layerMask, hit);
        }
        return HasHitList[layerMask];
    }
}
