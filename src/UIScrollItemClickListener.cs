/// <summary>
/// Told when a scroll item is clicked.
/// </summary>
public interface UIScrollItemClickListener
{
	void onClickScrollItem(UIScrollItem item);
}
