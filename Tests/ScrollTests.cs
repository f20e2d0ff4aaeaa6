/*
 * Builds UIScroll and UIScrollEX objects by hand. Scene.Object creates each object inactive, so it
 * is switched on only once its fields are set. The checks cover where pooled items are placed, the
 * content length, reuse on release and recycling as the area scrolls. Listener records the Index
 * of each item that is set up or clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScrollTests
{
    /// <summary>
    /// Listener is added to the list's own object, which is where the list sends its set-item and
    /// click callbacks.
    /// </summary>
    class Listener : MonoBehaviour, UIScrollItemSetListener, UIScrollItemClickListener
    {
        public List<int> customized = new List<int>(), clicked = new List<int>();
        public void onSetScrollItem(UIScrollItem item) { customized.Add(item.Index); }
        public void onClickScrollItem(UIScrollItem item) { clicked.Add(item.Index); }
    }

    static UIScroll Scroll(tk2dUIScrollableArea.Axes axes, int cells)
    {
        Fresh.Start();
        GameObject go = Scene.Object("Scroll");
        UIScroll scroll = go.AddComponent<UIScroll>();
        // The view is 4 by 4, each template item is a 1 by 1 box, and the gaps are 0.1 across and
        // 0.2 down.
        go.GetComponent<BoxCollider>().size = new Vector3(4, 4, 0);
        scroll.contentContainer = Scene.Object("Content", go);
        scroll.contentContainer.SetActive(true);
        GameObject item = Scene.Object("Item", go);
        scroll.templete = item.AddComponent<UIGroup>();
        Scene.Box(item, 1, 1);
        scroll.scrollAxes = axes;
        scroll.Column = scroll.Row = cells;
        scroll.Space = new Vector2(0.1f, 0.2f);
        // The object is switched on last, so UIScroll starts with every field already set.
        go.SetActive(true);
        return scroll;
    }

    [Fact]
    public void UIScroll_places_pooled_items_in_rows_and_returns_them_to_the_pool()
    {
        UIScroll scroll = Scroll(tk2dUIScrollableArea.Axes.YAxis, 2);
        UIGroup a = scroll.addItem(), b = scroll.addItem();
        // Two items fill one row of height 1 + 0.2 = 1.2. A third item starts a new row, which
        // gives 2.4.
        Assert.Equal(1.2f, scroll.ContentLength, 3);
        UIGroup c = scroll.addItem();
        Assert.Equal(2.4f, scroll.ContentLength, 3);
        Assert.True(new Vector3(-1, 0, 0) == a.transform.localPosition);
        Assert.True(new Vector3(1.1f, 0, 0) == b.transform.localPosition);
        // The second row sits 1.2 down, which is the item height plus the 0.2 gap.
        Assert.True(new Vector3(-1, -1.2f, 0) == c.transform.localPosition);
        // Clones keep the template's name "Item".
        Assert.Equal("Item", a.name);

        scroll.releaseAllItems();
        Assert.Equal(0, scroll.contentContainer.transform.childCount);
        Assert.False(a.gameObject.activeSelf);
        Assert.Equal(0, scroll.ContentLength);
        // After releaseAllItems the next addItem returns c, so released items are pooled and used
        // again.
        Assert.Same(c, scroll.addItem());
        Assert.True(c.gameObject.activeInHierarchy);
    }

    [Fact]
    public void UIScroll_on_the_x_axis_lines_items_up_and_updateUI_measures_again()
    {
        UIScroll scroll = Scroll(tk2dUIScrollableArea.Axes.XAxis, 1);
        UIGroup a = scroll.addItem(), b = scroll.addItem();
        Assert.True(new Vector3(1, 0, 0) == a.transform.localPosition);
        Assert.True(new Vector3(2, 0, 0) == b.transform.localPosition);
        // Along x, the two items sit at 1 and 2 and the length reads 2.2. After updateUI measures
        // again it reads 2.
        Assert.Equal(2.2f, scroll.ContentLength, 3);

        scroll.updateUI();
        Assert.Equal(2f, scroll.ContentLength, 3);
    }

    /// <summary>A pooling UIScrollEX with an area 3 long and a 2x1 template, left inactive for the test to finish.</summary>
    static UIScrollEX ListEX(string cell, out tk2dUIScrollableArea area)
    {
        // Unlike Scroll, the template here sits inside the content container and is already active
        // when the list is set up.
        Fresh.Start();
        GameObject go = Scene.Object("List");
        UIScrollEX list = go.AddComponent<UIScrollEX>();
        area = go.GetComponent<tk2dUIScrollableArea>();
        area.contentContainer = Scene.Object("Content", go);
        area.contentContainer.SetActive(true);
        area.VisibleAreaLength = 3;
        GameObject item = Scene.Object(cell, area.contentContainer);
        list.templete = item.AddComponent<UIScrollItem>();
        Scene.Box(item, 2, 1);
        item.SetActive(true);
        list.pooling = true;
        return list;
    }

    [Fact]
    public void UIScrollEX_recycles_its_clones_over_the_indices_as_the_area_scrolls()
    {
        UIScrollEX list = ListEX("Row", out tk2dUIScrollableArea area);
        GameObject go = list.gameObject, item = list.templete.gameObject;
        Listener listener = go.AddComponent<Listener>();
        tk2dUIItem button = item.GetComponent<tk2dUIItem>() ?? item.AddComponent<tk2dUIItem>();
        button.sendMessageTarget = item;
        button.SendMessageOnClickMethodName = "onClick";
        go.SetActive(true);

        // Besides the template, the container holds four clones for an area 3 long made of 1-high
        // items.
        Assert.Equal(4, area.contentContainer.transform.childCount - 1);
        list.setItemCount(10);
        Assert.Equal(new[] { 0, 1, 2, 3 }, listener.customized);
        // Ten items of height 1 give a content length of 10.
        Assert.Equal(10, area.ContentLength, 3);

        listener.customized.Clear();
        area.Value = 0.5f;
        // At Value 0.5, only indices 4, 5 and 6 are set up again, so clone 3 is kept and the
        // clones cover 3 to 6.
        Assert.Equal(new[] { 4, 5, 6 }, listener.customized);
        List<int> shown = new List<int>();
        foreach (UIScrollItem i in area.contentContainer.GetComponentsInChildren<UIScrollItem>())
        {
            if (i != list.templete) shown.Add(i.Index);
        }
        shown.Sort();
        Assert.Equal(new[] { 3, 4, 5, 6 }, shown);

        UIScrollItem five = System.Array.Find(area.contentContainer.GetComponentsInChildren<UIScrollItem>(), i => i.Index == 5 && i != list.templete);
        // Clicking the clone that shows index 5 reaches the listener with 5.
        five.GetComponent<tk2dUIItem>().SimulateClick();
        Assert.Equal(new[] { 5 }, listener.clicked);
    }

    [Fact]
    public void UIScroll_on_the_x_axis_fills_each_column_downwards()
    {
        UIScroll scroll = Scroll(tk2dUIScrollableArea.Axes.XAxis, 2);
        UIGroup a = scroll.addItem(), b = scroll.addItem(), c = scroll.addItem();
        // On the x axis with two rows, a column fills top to bottom at y 1 and -1.2, and the third
        // item starts the next column at x 1.1.
        Assert.True(new Vector3(0, 1, 0) == a.transform.localPosition);
        Assert.True(new Vector3(0, -1.2f, 0) == b.transform.localPosition);
        Assert.True(new Vector3(1.1f, 1, 0) == c.transform.localPosition);
    }

    [Fact]
    public void UIScrollEX_with_a_grid_clones_every_column_and_counts_a_partial_row_whole()
    {
        UIScrollEX list = ListEX("Cell", out tk2dUIScrollableArea area);
        list.gameObject.AddComponent<UIGrid>();
        // A view 6 wide with cells 2 wide gives three columns.
        list.GetComponent<BoxCollider>().size = new Vector3(6, 3, 0);
        list.gameObject.SetActive(true);

        int Shown()
        {
            int shown = 0;
            foreach (Transform cell in area.contentContainer.transform) if (cell.gameObject.activeSelf) shown++;
            return shown;
        }
        list.setItemCount(10); // three columns: rows of 3, 3, 3 and 1
        Assert.Equal(10, Shown());
        // Four rows of height 1 give a length of 4.
        Assert.Equal(4, area.ContentLength, 3);

        area.Value = 1; // scrolled to the end, then fewer items than fill the area
        list.setItemCount(2);
        Assert.Equal(2, Shown());
        // Shrinking to two items, fewer than fill the area, resets the scroll Value from 1 to 0.
        Assert.Equal(0, area.Value);
    }
}
