/*
 * An empty Unity component with no fields or behavior.
 */
using UnityEngine;
using DG.Tweening;

public class TestPlayer : MonoBehaviour
{
}
