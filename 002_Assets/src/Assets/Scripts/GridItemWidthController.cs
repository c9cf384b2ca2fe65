/*
 * Stretches the grid's cell width with the root canvas while keeping a fixed margin: cell width =
 * canvas width × x scale − (defScreenWidth − DefWidth). Start applies this in play mode. In the
 * editor, Update applies it once each time IsChange is ticked and then clears the flag.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class GridItemWidthController : MonoBehaviour {
	
	public float defScreenWidth=720f;
	public RectTransform menuCanvasRectTransform;
	public UnityEngine.UI.GridLayoutGroup grid;

	public bool IsChange;

	public float DefWidth;
	public float distanceToX;
	public float CurrentScreenWidth;


	
	// Use this for initialization
	void Start () {
		// Overrides any inspector value before either use. Example: a DefWidth of 700 gives a
		// margin of 58.9467, so a canvas 1000 wide yields cells 941.0533 wide.
		defScreenWidth=758.9467f;
		if(Application.isPlaying){
			menuCanvasRectTransform=this.GetComponentInParent<RectTransform>();
			// Climbs to the topmost RectTransform ancestor, whose width is taken as the screen
			// width.
			while(menuCanvasRectTransform.parent is RectTransform)
				menuCanvasRectTransform=(RectTransform)menuCanvasRectTransform.parent;
			CurrentScreenWidth=menuCanvasRectTransform.rect.width*menuCanvasRectTransform.localScale.x;
			grid=this.GetComponent<UnityEngine.UI.GridLayoutGroup>();

			distanceToX=defScreenWidth-DefWidth;
			
			CurrentScreenWidth=menuCanvasRectTransform.rect.width*menuCanvasRectTransform.localScale.x;
			
			Vector2 Temp=grid.cellSize;
			Temp.x=CurrentScreenWidth-distanceToX;
			grid.cellSize=Temp;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!Application.isPlaying){
			if(IsChange){
				IsChange=false;
				menuCanvasRectTransform=this.GetComponentInParent<RectTransform>();
				while(menuCanvasRectTransform.parent is RectTransform)
					menuCanvasRectTransform=(RectTransform)menuCanvasRectTransform.parent;
				grid=this.GetComponent<UnityEngine.UI.GridLayoutGroup>();
				
				distanceToX=defScreenWidth-DefWidth;
				CurrentScreenWidth=menuCanvasRectTransform.rect.width*menuCanvasRectTransform.localScale.x;
				Vector2 Temp=grid.cellSize;
				Temp.x=CurrentScreenWidth-distanceToX;
				grid.cellSize=Temp;
			}
		}
	}
}
