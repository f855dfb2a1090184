// Stand-in for 2D Toolkit (a sprite and text renderer), not the library: only the members that the
// scripts in src/ call. It draws nothing; each component holds what it would show, for the host.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public Color color = new Color(1, 1, 1, 1);
}

public class tk2dSlicedSprite : MonoBehaviour {
	public string spriteName;
	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public string clipName;
	public void Play(string name) { clipName = name; }
}
