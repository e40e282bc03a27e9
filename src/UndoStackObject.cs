/*
 * Records one undo entry: the affected object, its action, and optionally its earlier color or
 * position; whichever is not supplied defaults to white or the origin.
 */
using UnityEngine;

public struct UndoStackObject  {

	public GameObject undoObject;
	public UndoAction action;
	public Color prevColor;
	public Vector3 prevPosition;

	/// <summary>
	/// A struct constructor must assign every field, so the unused ones get these defaults.
	/// </summary>
	public UndoStackObject(GameObject undoObject, UndoAction action)
	{
		this.undoObject = undoObject;
		this.action = action;
		prevColor = Color.white;
		prevPosition = new Vector3(0,0,0);
	}
	
	public UndoStackObject(GameObject undoObject, UndoAction action, Vector3 prevPosition)
	{
		this.undoObject = undoObject;
		this.action = action;
		this.prevPosition = prevPosition;
		prevColor = Color.white;
	}
	
	public UndoStackObject(GameObject undoObject, UndoAction action, Color prevColor)
	{
		this.undoObject = undoObject;
		this.action = action;
		this.prevColor = prevColor;
		prevPosition = new Vector3(0,0,0);
	}
}
