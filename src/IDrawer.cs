using UnityEngine;

public interface IDrawer {

	int SortingLayer { get; set; }

	void AppStart();
	void ActivateDrawer();
	void ClearObjects();
	void ChangeColor();

	void DrawBegin(Vector3 touchPosition, int sortingOrder);
	void DrawMove(Vector3 touchPosition);
	void DrawEnd();
	void CancelCurrentDrawingAction();
}
