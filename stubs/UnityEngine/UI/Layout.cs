// Part of the stand-in for the Unity engine: scroll and layout components (state only, no layout pass).
namespace UnityEngine
{
	public class RectOffset
	{
		public int left, right, top, bottom;
	}
}

namespace UnityEngine.UI
{
	public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
	{
		public RectTransform content { get; set; }
		/// <summary>
		/// Setting this only stores the value; unlike Unity's ScrollRect, it does not move the
		/// content.
		/// </summary>
		public float horizontalNormalizedPosition { get; set; }
	}

	public abstract class LayoutGroup : UnityEngine.EventSystems.UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }
		public int constraintCount { get; set; } = 2;
	}

	public class LayoutElement : UnityEngine.EventSystems.UIBehaviour
	{
		public virtual float minWidth { get; set; } = -1f;
	}
}
