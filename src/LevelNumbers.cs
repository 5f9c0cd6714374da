/*
 * The number of a segment prefab's name; LevelGeneration appends its integer value.
 */
public enum LevelNumbers
{
	One = 1,
	Two = 2,
	Three = 3
}
