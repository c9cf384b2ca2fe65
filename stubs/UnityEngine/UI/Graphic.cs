// Part of the stand-in for the Unity engine: UI graphics (no rendering; they hold state).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine
{
	public struct UILineInfo
	{
		public int startCharIdx;
	}

	public class TextGenerator
	{
		readonly UnityEngine.UI.Text owner;
		internal TextGenerator(UnityEngine.UI.Text owner) { this.owner = owner; }
		public int lineCount { get { var l = new List<UILineInfo>(); GetLines(l); return l.Count; } }
		/// <summary>
		/// Lines break only at '\n' characters in this stub, whereas Unity also wraps text to the
		/// width of its rect.
		/// </summary>
		public void GetLines(List<UILineInfo> lines)
		{
			lines.Clear();
			string t = owner.text;
			if (t.Length == 0) return;
			lines.Add(new UILineInfo());
			for (int i = 0; i < t.Length - 1; i++)
				if (t[i] == '\n') lines.Add(new UILineInfo { startCharIdx = i + 1 });
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UnityEngine.EventSystems.UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		float fill = 1f;
		public Sprite sprite { get; set; }
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic
	{
		string t = "";
		public virtual string text { get => t; set => t = value ?? ""; }
		public TextGenerator cachedTextGenerator => new TextGenerator(this);
	}
}
