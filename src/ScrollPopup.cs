/// <summary>
/// A popup with scroll lists.
/// </summary>
public class ScrollPopup<T> : NormalPopup<T>
{
	public DynamicScroll[] _DynamicScroll;
}
