/*
 * Invokes a reflected method on the stored component, or with no target when the method is static,
 * passing the arguments in the order they were added. The typed getters cast that result, and
 * SetValue writes the property behind a getter method.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

//! Calls a method (or reads a property, through its getter) on a component, with the parameters added
[Serializable]
public class MEAction
{
	public Component component;
	public MethodInfo method;

	List<object> m_params = new List<object>();

	public MEAction() {}

	public MEAction(Component a_component)
	{
		component = a_component;
	}

	//! Copy Constructor
	public MEAction(MEAction a_action)
	{
		if(a_action != null)
		{
			component = a_action.component;
			method = a_action.method;
			// The copy gets its own argument list, so adding arguments to one action leaves the
			// other unchanged. A null source leaves the defaults.
			m_params = new List<object>(a_action.m_params);
		}
	}

	//! The method is a property's getter
	public bool IsProperty
	{
		get { return method != null && method.IsSpecialName && method.Name.StartsWith("get_"); }
	}

	public void AddParamValue(Type a_type, object a_value)
	{
		m_params.Add(a_value);
	}

	public void ResetParams()
	{
		m_params.Clear();
	}

	public void ExecuteMethod()
	{
		Invoke();
	}

	//! Writes the property whose getter is the method
	public void SetValue(string a_value)
	{
		// Substring(4) drops the "get_" prefix, so "get_Width" finds the property "Width". The
		// method must be a getter, which IsProperty reports.
		PropertyInfo property = method.DeclaringType.GetProperty(method.Name.Substring(4), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
		property.SetValue(method.IsStatic ? null : component, a_value, null);
	}

	public bool GetBoolValue()					{ return (bool)Invoke(); }
	public int GetIntValue()					{ return (int)Invoke(); }
	public float GetFloatValue()				{ return (float)Invoke(); }
	/// <summary>
	/// Concatenation turns a null result into an empty string instead of throwing.
	/// </summary>
	public string GetStringValue()				{ return "" + Invoke(); }
	public Rect GetRectValue()					{ return (Rect)Invoke(); }
	public GUIStyle GetStyleValue()				{ return Invoke() as GUIStyle; }
	public object GetObjectValue()				{ return Invoke(); }
	public List<string> GetListValuesReturned()	{ return Invoke() as List<string>; }

	object Invoke()
	{
		if(method == null)
			return null;

		return method.Invoke(method.IsStatic ? null : component, m_params.ToArray());
	}
}
