using System.Reflection.Emit;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;


/// <summary>
/// Options placed at or after PercentValue in the enum's order count as percentages.
/// </summary>
static public class OptionExtension {
	static public bool IsPercent( this Option o ) {
		return Option.PercentValue <= o;
	}
}
