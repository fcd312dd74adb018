// Stand-in for the 2D Toolkit (tk2d): sprites, text, animation and UI buttons. Nothing is drawn:
// a sprite keeps the name it was set to, a text keeps its text, an animator the clip it plays.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
    private tk2dSpriteDefinition current = new tk2dSpriteDefinition();
    public tk2dSpriteDefinition CurrentSprite { get { return current; } }
    public void SetSprite(string name) { current = new tk2dSpriteDefinition { name = name }; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string playing;
    public void Play(string clip) { playing = clip; }
    public void Stop() { playing = null; }
}

public class tk2dUIItem : MonoBehaviour
{
    public event System.Action<tk2dUIItem> OnClickUIItem;

    /// <summary>A tap from the start program; it reaches only an item that is active.</summary>
    public bool Click()
    {
        if (!gameObject.activeInHierarchy) return false;
        if (OnClickUIItem != null) OnClickUIItem(this);
        return true;
    }
}
