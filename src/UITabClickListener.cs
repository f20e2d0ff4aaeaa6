/*
 * Callback a tab listener implements, receiving the UITabItem that was clicked.
 */
using UnityEngine;

public interface UITabClickListener
{
	void onClickTab(UITabItem item);
}
