// Stand-in for NGUI's label and input widgets.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	/// <summary>
	/// Plain fields here; in NGUI these are properties that refresh the widget.
	/// </summary>
	public string text;
}

public class UIInput : MonoBehaviour
{
	public string value;
	public string defaultText;
}
