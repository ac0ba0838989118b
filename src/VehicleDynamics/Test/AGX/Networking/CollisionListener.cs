/*
 * AGX contact listener that forwards impact, contact and separation events to delegates supplied
 * at construction. Forwarding is gated by the public CanInvokeCallback flag, which starts false,
 * so a caller must set it before any delegate runs. While the flag is false, or when the matching
 * delegate is null, impact and contact answer KEEP_CONTACT.
 */
using System;
using agx;
using agxCollide;
using agxSDK;

public class CollisionListener : ContactEventListener
{
    #region Attributes and Properties

    public bool CanInvokeCallback;
    private Func<double, GeometryContact, ContactEventListener.KeepContactPolicy> _impactCallback;
    private Func<double, GeometryPair, bool> _separationCallback;
    private Func<double, GeometryContact, ContactEventListener.KeepContactPolicy> _contactCallback;

    /// <summary>
    /// Indices of the two geometries in a GeometryContact, passed to rigidBody().
    /// </summary>
    private const int objectA = 0;
    private const int objectB = 1;

    #endregion

    #region Functions

    #region Public

    public CollisionListener(Func<double, GeometryContact, ContactEventListener.KeepContactPolicy> impactCallback, Func<double, GeometryPair, bool> separationCallback, Func<double, GeometryContact, ContactEventListener.KeepContactPolicy> contactCallback)
    {
        this._impactCallback = impactCallback;
        this._separationCallback = separationCallback;
        this._contactCallback = contactCallback;
    }

    #endregion
    #region Overrides

    public override ContactEventListener.KeepContactPolicy impact(double arg0, GeometryContact contactInfo)
    {
        // If either side of the contact has no rigid body, the contact is kept without calling the
        // delegate, so only body-to-body contacts reach it.
        if (contactInfo.rigidBody(objectA) == null ||
            contactInfo.rigidBody(objectB) == null ||
            !this.CanInvokeCallback) { return ContactEventListener.KeepContactPolicy.KEEP_CONTACT; }

        return (this._impactCallback?.Invoke(arg0, contactInfo) ?? ContactEventListener.KeepContactPolicy.KEEP_CONTACT);
    }

    public override ContactEventListener.KeepContactPolicy contact(double arg0, GeometryContact contactInfo)
    {
        if (contactInfo.rigidBody(objectA) == null ||
            contactInfo.rigidBody(objectB) == null ||
            !this.CanInvokeCallback) { return ContactEventListener.KeepContactPolicy.KEEP_CONTACT; }

        return (this._contactCallback?.Invoke(arg0, contactInfo) ?? ContactEventListener.KeepContactPolicy.KEEP_CONTACT);
    }

    public override void separation(double arg0, GeometryPair geometryPairInfo)
    {
        if (!this.CanInvokeCallback) { return; }

        // Separation is gated only by the flag, not by rigid bodies, and the delegate's bool
        // result is discarded.
        this._separationCallback?.Invoke(arg0, geometryPairInfo);
    }
    #endregion
    #endregion
}
