/*
 * Tracks whether one actor is linked to another by the gap between their bodies, which is the
 * distance between centers minus both radii. Linking uses two thresholds: an unlinked pair
 * connects once the gap is at or under the plug-in radius, and a linked pair stays connected while
 * the gap is under the area radius. Update applies the rule that matches the current state and
 * does nothing while either actor is missing.
 */
using UnityEngine;

public class ActorLink
{
    private Actor _Actor;
    private Actor _LinkActor;

    private float _LinkAreaRadius;
    private float _LinkPlugInAreaRadius;

    public bool _bLink { get; protected set; }

    public ActorLink(Actor Actor, Actor LinkActor, float AreaRadius, float PlugInAreaRadius)
    {
        _Actor = Actor;
        _LinkActor = LinkActor;
        _LinkAreaRadius = AreaRadius;
        _LinkPlugInAreaRadius = PlugInAreaRadius;
    }

    public void Update()
    {
        if (_Actor == null) return;

        // DisConnectActor clears _LinkActor, so these checks also stop all later updates until a
        // new link object is made.
        if (_LinkActor == null) return;

        // With plug-in radius 2 and area radius 4, a gap of 3 keeps an existing link but cannot
        // start a new one.
        if (_bLink == true)
        {
            _bLink = IsConnectingActor();
        }
        else
        {
            _bLink = IsConnect();
        }
    }

    public void DisConnectActor()
    {
        _LinkActor = null;
        _bLink = false;
    }

    public void ReConnectActor()
    {
        // Keeps the target, so the next Update has to close the gap to the plug-in radius again
        // before the link is back.
        _bLink = false;
    }

    public bool IsHasLinkActor()
    {
        return _LinkActor == null ? false : true;
    }

    public Vector3 GetLinkActorPosition()
    {
        if (_LinkActor == null) return    Vector3.zero;

        return _LinkActor.transform.position;
    }

    public bool IsConnectingActor()
    {
        // Both actors must be set; Update checks this before it calls here. Centers 5 apart with
        // radii 1 and 0.5 give a gap of 3.5.
        float fLength = Vector3.Distance(_LinkActor.transform.position, _Actor.transform.position) - _Actor._Radius - _LinkActor._Radius;
        
        if (fLength >= _LinkAreaRadius)
            return false;

        return true;
    }

    public bool IsConnect()
    {
        float fLength = Vector3.Distance(_LinkActor.transform.position, _Actor.transform.position) - _Actor._Radius - _LinkActor._Radius;

        if (fLength > _LinkPlugInAreaRadius)
            return false;

        return true;
    }
}
