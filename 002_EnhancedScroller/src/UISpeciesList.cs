using System;
using UnityEngine;

/// <summary>
/// Character creation: the species page, then the class page.
/// </summary>
public class UISpeciesList : MonoBehaviour
{
    public enum Step
    {
        Specie,
        Class,
    }

    public Step step;
    public Action OnShowSpecies;
    public Action OnShowClasses;

    public void showSpecies()
    {
        throw new System.NotImplementedException();
    }
}
