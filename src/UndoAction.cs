/// <summary>
/// Kinds of change recorded with an UndoStackObject on the undo stack.
/// </summary>
public enum UndoAction {
	create,
	createfillobject,
	changecolor,
	move,
	removestamp
}
