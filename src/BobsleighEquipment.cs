/*
 * Empty component that adds only a component menu entry on top of MonoBehaviourObject.
 */
using UnityEngine;

[AddComponentMenu("GALNEVEX/Equipment/BobsleighEquipment")]
public class BobsleighEquipment : MonoBehaviourObject
{
}
