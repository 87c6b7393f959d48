/*
 * Concrete subclass of MultiTargetAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;

public class MultiTargetBehaviour : MultiTargetAbstractBehaviour
{
}
