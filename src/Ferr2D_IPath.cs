/*
 * Contract for a path object that rebuilds itself, fully or partially.
 */
using UnityEngine;

public interface Ferr2D_IPath {
	void Build ( bool aFullRebuild );
}
