// Stand-in for UnityEngine.UI.Extensions.ScrollSnap (Unity UI Extensions): the pages are the active children of the
// ScrollRect's content; when the horizontal scroll position reaches another page, onPageChange(page) is raised.
namespace UnityEngine.UI.Extensions
{
	public class ScrollSnap : MonoBehaviour
	{
		public delegate void PageSnapChange(int page);
		public event PageSnapChange onPageChange;
		int page = -1;

		void Update()
		{
			ScrollRect scroll = GetComponent<ScrollRect>();
			int pages = 0;
			for (int i = 0; i < scroll.content.childCount; i++)
				if (scroll.content.GetChild(i).gameObject.activeSelf) pages++;
			if (pages == 0) return;
			int p = Mathf.Clamp(Mathf.RoundToInt(scroll.horizontalNormalizedPosition * (pages - 1)), 0, pages - 1);
			if (p == page) return;
			page = p;
			if (onPageChange != null) onPageChange(p);
		}
	}
}
