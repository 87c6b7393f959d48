/*
 * Concrete subclass of PropAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;

public class PropBehaviour : PropAbstractBehaviour
{
}
