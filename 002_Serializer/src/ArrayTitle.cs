/*
 * Attribute storing a field name, passed in through its constructor.
 */
using UnityEngine;

public class ArrayTitle : PropertyAttribute {
	public string Varname;

	public ArrayTitle(string ElementTitleVar)
	{
		Varname = ElementTitleVar;
	}	
}
