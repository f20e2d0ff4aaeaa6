/// <summary>
/// Told when a scroll item is given its index and should show that entry.
/// </summary>
public interface UIScrollItemSetListener
{
	void onSetScrollItem(UIScrollItem item);
}
