using System;
using UnityEngine;

/// <summary>
/// Character creation: the species page, then the class page, whose buttons show in turn. The buttons
/// are named after the species and classes; choosing a class creates the character, saves it and
/// closes the window.
/// </summary>
public class UISpeciesList : MonoBehaviour
{
    public enum Step
    {
        Specie,
        Class,
    }

    public GameObject[] speciesButtons;
    public GameObject[] classButtons;

    public Step step;
    public Action OnShowSpecies;
    public Action OnShowClasses;

    Unit.Species species;

    void OnEnable()
    {
        showSpecies();
    }

    public void showSpecies()
    {
        step = Step.Specie;
        showPage(true);
        if (OnShowSpecies != null)
        {
            OnShowSpecies();
        }
    }

    void showClasses()
    {
        step = Step.Class;
        showPage(false);
        if (OnShowClasses != null)
        {
            OnShowClasses();
        }
    }

    void showPage(bool species)
    {
        foreach (GameObject button in speciesButtons)
        {
            button.SetActive(species);
        }
        foreach (GameObject button in classButtons)
        {
            button.SetActive(!species);
        }
    }

    void onClickSpecies(tk2dUIItem item)
    {
        species = item.name.TryParse<Unit.Species>();
        Audio.Play("Button");
        showClasses();
    }

    void onClickClass(tk2dUIItem item)
    {
        Character.CreateCharacter(species, item.name.TryParse<Unit.Class>());
        Character.Save();
        UserData.Save();
        Audio.Play("Button");

        GetComponentInParent<UIWindow>().hide();
        UI.Find<UIMain>().UpdateUI();
    }
}
