using UnityEngine;

public class VideoNode : MonoBehaviour
{
	public GameObject panel;
	// The web player can't be had: the panel only keeps the clip it was given.
	public string clip;

	public void CreateVideoObject(Vector3 pos, Vector3 scale, Transform parent)
	{
		panel = new GameObject("VideoPanel");
		panel.AddComponent<MeshFilter>();
		panel.AddComponent<MeshRenderer>();
		panel.transform.parent = parent;
		panel.transform.localPosition = pos;
		panel.transform.localRotation = Quaternion.identity;
		panel.transform.localScale = scale;
	}

	public void Play(string url)
	{
		clip = url;
		Debug.Log("Video: " + url);
	}
}
