using System;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using UnityEngine;

[Serializable]
public class MEModifier : MEAction
{
	public MODIFIER_TYPE_t mtype;

	//! Does not reinit the modifier when active each frame
	public bool m_doNotRepeat = false;

	public MEModifier(Component a_component) : base(a_component) {}

	//! Copy Constructor
	public MEModifier(MEModifier a_modifier = null) : base(a_modifier)
	{
		// Copies only when a source is given; with no argument the defaults stand.
		if(a_modifier != null)
		{
			mtype = a_modifier.mtype;
			m_doNotRepeat = a_modifier.m_doNotRepeat;
		}
	}
}
