using UnityEngine;

public class VideoManager
{
	public static readonly VideoManager inst = new VideoManager();

	// Hands the character slot's clip to the panel made by VideoNode.
	public void LoadYoutube(int slot)
	{
		VideoNode node = Object.FindObjectOfType(typeof(VideoNode)) as VideoNode;
		if (node != null)
			node.Play("lobby_char_" + slot);
	}
}
