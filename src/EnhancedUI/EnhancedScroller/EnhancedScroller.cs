using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
	#region Delegates

    /// <summary>
    /// Called when a recycled cell view becomes visible or hidden.
    /// </summary>
    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
	/// <summary>
	/// Reports the scroll value vector and the scroll position along the scroll axis.
	/// </summary>
	public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);
	/// <summary>
	/// Gives both the cell index and the data index, because with recycling the two can differ.
	/// </summary>
	public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex);

	#endregion

	/// <summary>
	/// Data source for the scroller: the number of cells, the size of each cell, and a view for
	/// each data index.
	/// </summary>
	public interface IEnhancedScrollerDelegate
    {
        // Provides the scroller with the number of cells that currently exist in the data model
        int GetNumberOfCells(EnhancedScroller scroller);

        // Provides the scroller with the size of the cell view at the dataIndex
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        // Provides the scroller with the instance of the cell view that should be displayed at the dataIndex
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }
}
