// Stand-in for the minimap asset: its target and its items; the map draws nothing.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
	public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
	public bool onMap = true;

	public void DestroyItem(bool inmediate) => onMap = false;
}
