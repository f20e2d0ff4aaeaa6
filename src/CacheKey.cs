/*
 * Enum holding a single key value, SelectedCharacter, and nothing else.
 */
using UnityEngine;

public enum CacheKey
{
	SelectedCharacter
}
