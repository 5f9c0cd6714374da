/*
 * Holds the four wind particle systems, one per boundary side, that BoundryForce emits from or
 * stops.
 */
using UnityEngine;

public class BoundryWinds : MonoBehaviour {

	public ParticleSystem windLeft;
	public ParticleSystem windRight;
	public ParticleSystem windTop;
	public ParticleSystem windBottom;
}
