using UnityEngine;

// The weapon mounts of a lobby character (set in the scene).
public class EquipNode : MonoBehaviour {

	public Transform[] m_transNode;

	public Transform getTargetTransform(int i) {
		return m_transNode[i];
	}
}
