/// <summary>
/// Which highlight a part's bounding box shows: the selection style, or the connected style that
/// Creator also uses for hover.
/// </summary>
public enum BoundingState
{
    Selected,
    Connected
}
