/*
 * Concrete subclass of ImageTargetAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;

public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
{
}
