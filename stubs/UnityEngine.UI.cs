// Stand-in for Unity's UI (namespace UnityEngine.UI): the texts, input fields and buttons that the
// scripts write to; nothing is drawn.
namespace UnityEngine.UI {

public class Text : Behaviour {
	public string text = string.Empty;
}

public class InputField : Behaviour {
	public string text = string.Empty;
}

public class Image : Behaviour {
	public Sprite sprite;
}

public class Button : Behaviour {
	public Image image;
}
}
