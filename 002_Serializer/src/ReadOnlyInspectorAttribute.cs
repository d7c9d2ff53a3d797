using UnityEngine;

	/// <summary>
	/// Marks a field to be shown as read-only in the inspector.
	/// </summary>
	public class ReadOnlyInspectorAttribute : PropertyAttribute
	{
		/// <summary>
		/// Takes no arguments; the attribute itself is the whole signal.
		/// </summary>
		public ReadOnlyInspectorAttribute ()
		{

		}
	}
