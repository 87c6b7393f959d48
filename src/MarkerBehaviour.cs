/*
 * Concrete subclass of MarkerAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;

public class MarkerBehaviour : MarkerAbstractBehaviour
{
}
