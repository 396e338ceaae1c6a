// Stand-in for NGUI's text label widget (outside code): it keeps its text and colour.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}
