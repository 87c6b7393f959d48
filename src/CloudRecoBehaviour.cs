/*
 * Concrete subclass of CloudRecoAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;

public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
{
}
