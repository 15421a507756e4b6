/*
 * Inspector-set references to a model anchor, a particle system and a text mesh; it has no
 * behaviour.
 */
using UnityEngine;

public class MarkerAugmentation : MonoBehaviour
{
	public Transform ModelAnchor;
	public ParticleSystem ParicleSystem;
	public TextMesh TextMesh;
}
