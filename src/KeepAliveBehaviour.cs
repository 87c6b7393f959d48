/*
 * Empty subclass of KeepAliveAbstractBehaviour whose GameObject must also carry a QCARBehaviour.
 */
using UnityEngine;

[RequireComponent(typeof(QCARBehaviour))]
public class KeepAliveBehaviour : KeepAliveAbstractBehaviour
{
}
