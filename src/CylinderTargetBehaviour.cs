/*
 * Concrete subclass of CylinderTargetAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;

public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
{
}
