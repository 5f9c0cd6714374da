/*
 * The connector letter of a segment prefab's name: LevelGeneration builds "Segment" + connector +
 * number, e.g. SegmentA1 or SegmentV2.
 */
public enum LevelTypes
{
	A,
	B,
	C,
	Z,
	V
}
