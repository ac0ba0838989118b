/*
 * Internal holder for the piece parent transforms and the body object.
 */
using UnityEngine;

internal class PiecesParentDescriptor : BaseVehicleDescriptor
{
    public Transform piecesParent;
    public GameObject body;
    public Transform auxPiecesParent;
}
