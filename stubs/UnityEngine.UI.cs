// Stand-in for the engine's UI classes (UnityEngine.UI): the fields that src/ sets.
namespace UnityEngine.UI;

public class Image : Behaviour
{
    public float fillAmount;
}

public class Text : Behaviour
{
    public string text;
}
