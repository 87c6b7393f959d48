/*
 * Concrete subclass of BGRenderingAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;

public class BGRenderingBehaviour : BGRenderingAbstractBehaviour
{
}
