/*
 * Frames character creation around a species list with two steps, species then class. On show it
 * hooks the list's step callbacks and starts in the species layout. Each layout sets the title,
 * the grid spacing and the board width (850 or 980, height kept), then rebuilds the grid.
 */
using UnityEngine;

public class UICreateCharacter : UIWindow
{
	public UISpeciesList	list;
	public tk2dSlicedSprite	board;
	public UIGrid grid;

	protected override void onShow()
	{
		base.onShow();
		list.OnShowSpecies	= onShowSpecies;
		list.OnShowClasses	= onShowClasses;
		onShowSpecies();
	}

	public override void onKeyDown(KeyCode keyCode)
	{
		// On the class step, Escape goes back to the species list instead of closing the window.
		if(list.step == UISpeciesList.Step.Specie)
		{
			base.onKeyDown (keyCode);
		}
		else if(list.step == UISpeciesList.Step.Class && keyCode == KeyCode.Escape)
		{
			list.showSpecies();
			Audio.Play("Cancel");
		}
	}

	void onShowSpecies()
	{
		title.text	= T.UI.ChooseSpecies;
		grid.spacing.x = 0.85f;
		board.dimensions = new Vector2(850, board.dimensions.y);
		grid.updateGrid();
	}

	void onShowClasses()
	{
		title.text	= T.UI.ChooseClass;
		grid.spacing.x = 0.4f;
		board.dimensions = new Vector2(980, board.dimensions.y);
		grid.updateGrid();
	}
}
