/*
 * Builds a trail by appending one LineRenderer vertex per processArc call, fading from transparent
 * at the first vertex to the InitArc colour at the newest. InitArc must run first, because it
 * fetches the LineRenderer.
 */
using UnityEngine;
using System.Collections;

public class TrailArc : MonoBehaviour 
{
    private int nbVertices;

    private LineRenderer line;
    // Use this for initialization
    public void InitArc(Color a_color)
    {
        if (line == null)
            line = GetComponent<LineRenderer>();
        Color c = a_color;
        c.a = 0;
        line.SetColors(c, a_color);
    }

    public void processArc(Vector3 pos)
    {
        line.SetVertexCount(nbVertices+1);
        line.SetPosition(nbVertices, pos);
        nbVertices++;
    }

    public void DestroyDelayed()
    {
        StartCoroutine(AutoKill());
    }

    private IEnumerator AutoKill()
    {
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
}
