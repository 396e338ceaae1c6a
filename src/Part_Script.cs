using UnityEngine;

/// <summary>
/// The component on each of the level's parts (the children of "Level_Parts_Group").
/// </summary>
public class Part_Script : MonoBehaviour {
}
