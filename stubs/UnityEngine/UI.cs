// Part of the plain stand-in for the Unity engine: the UI types that the scripts in src/ use.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
    public Color color = Color.white;
}

public class Image : Component
{
    public Sprite sprite;
}
