/*
 * A shared instance sorts the screen by width-to-height ratio and builds, on first request, a
 * cached skin of named custom styles.
 */
using UnityEngine;

public class ScreenLayout
{
	public static readonly ScreenLayout inst = new ScreenLayout();

	private GUISkin skin;

	float Aspect()
	{
		// For example, 1920x1080 gives about 1.78, so the screen is neither a tablet nor wide.
		return (float)Screen.width / Screen.height;
	}

	public bool CheckDevice()
	{
		// Guards the ratio against a zero height.
		return Screen.width > 0 && Screen.height > 0;
	}

	// 4:3 and 16:10 screens
	public bool isTablet()
	{
		return Aspect() < 1.7f;
	}

	// wider than 16:9
	public bool IsWideScreen()
	{
		return Aspect() > 1.8f;
	}

	// 2:1 and wider phones keep their edges free for the notch
	public bool IsCurrentCapableForProtectArea()
	{
		return Aspect() >= 2.0f;
	}

	public GUISkin GetSkin()
	{
		// Built once; later calls return the same skin.
		if (skin == null)
		{
			string[] names = { "Text8", "Text8Middle", "Text16", "Text18Italic", "Text28Italic",
				"verticalScrollbarThumb", "horizontalscrollbar2", "verticalscrollbar" };
			skin = new GUISkin();
			skin.customStyles = new GUIStyle[names.Length];
			for (int i = 0; i < names.Length; i++)
				skin.customStyles[i] = new GUIStyle(names[i]);
		}
		return skin;
	}
}
