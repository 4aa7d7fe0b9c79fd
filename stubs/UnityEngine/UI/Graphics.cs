// Stand-in for Unity's uGUI graphics (UnityEngine.UI): Graphic, MaskableGraphic, Text and Image.
// Nothing is drawn; they hold what the scripts set.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color graphicColor = Color.white;

		public virtual Color color { get { return graphicColor; } set { graphicColor = value; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] string textValue = "";

		public virtual string text { get { return textValue; } set { textValue = value ?? ""; } }
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] float imageFill = 1f;

		// Kept within 0..1.
		public float fillAmount { get { return imageFill; } set { imageFill = Mathf.Clamp01(value); } }
	}
}
