/// <summary>
/// Names three Unity mouse events, including release over the collider that was pressed.
/// </summary>
public enum MouseInteraction
{
	OnMouseDown,
	OnMouseUp,
	OnMouseUpAsButton,
}
