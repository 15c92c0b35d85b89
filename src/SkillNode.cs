/*
 * Stores a chosen skill index unchecked; it is -1 until one is chosen.
 */
using UnityEngine;

public class SkillNode : MonoBehaviour
{
	public int selectedSkill = -1;

	public void SelectSkill(int idx)
	{
		selectedSkill = idx;
	}
}
