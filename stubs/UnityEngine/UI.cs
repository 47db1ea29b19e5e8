// Stand-in for Unity's UI classes: only the members that src/ and the start use.
namespace UnityEngine.UI;

public class Button : Component { public bool interactable = true; }
public class Text : Component { public string text = ""; }
public class Image : Component { public Sprite sprite; }
