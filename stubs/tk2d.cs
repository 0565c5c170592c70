// Stand-in for 2D Toolkit (tk2d): sprites, text meshes, the sprite animator, the camera and UI
// buttons. Nothing is drawn; what a sprite or text shows is kept so that the host can print it.
using UnityEngine;

public class tk2dSprite : Behaviour
{
    public Color color = Color.white;
    /// <summary>The sprite shown: its id, or its name when set by name.</summary>
    public string CurrentSprite { get; private set; } = "";
    public void SetSprite(int newSpriteId) => CurrentSprite = newSpriteId.ToString();
    public void SetSprite(string spriteName) => CurrentSprite = spriteName;
}

public class tk2dSlicedSprite : Behaviour
{
    public Color color = Color.white;
}

public class tk2dTextMesh : Behaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class tk2dSpriteAnimationClip
{
    public string name;
}

/// <summary>Starts on the clip the prefab names (DefaultClip), as playAutomatically does.</summary>
public class tk2dSpriteAnimator : Behaviour
{
    public string DefaultClip = "";
    tk2dSpriteAnimationClip current;
    public float ClipFps = 10;
    public bool Playing { get; private set; } = true;
    public tk2dSpriteAnimationClip CurrentClip => current ??= new tk2dSpriteAnimationClip { name = DefaultClip };

    public void Play(string name)
    {
        current = new tk2dSpriteAnimationClip { name = name };
        Playing = true;
    }

    public void Stop() => Playing = false;
}

public class tk2dCamera : Behaviour
{
    public int nativeResolutionWidth = 720;
    public int nativeResolutionHeight = 1280;
    public Camera ScreenCamera => GetComponent<Camera>();
}

/// <summary>A button: a tap sends its methods to the target, only while it is enabled and active.</summary>
public class tk2dUIItem : Behaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnReleaseMethodName = "";

    bool Live => enabled && gameObject.activeInHierarchy && sendMessageTarget != null;

    public void Down() { if (Live && SendMessageOnDownMethodName != "") sendMessageTarget.SendMessage(SendMessageOnDownMethodName); }
    public void Release() { if (Live && SendMessageOnReleaseMethodName != "") sendMessageTarget.SendMessage(SendMessageOnReleaseMethodName); }
    public void Click() { if (Live && SendMessageOnClickMethodName != "") sendMessageTarget.SendMessage(SendMessageOnClickMethodName); }
}
