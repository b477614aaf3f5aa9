/*
 * A MonoBehaviour whose static Init, Start and Update do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class MEMedia : MonoBehaviour 
{
    public static void Init()
    {
    }

	// Use this for initialization
	void Start () 
    {
    
    }


	void Update () 
	{
	}
}
