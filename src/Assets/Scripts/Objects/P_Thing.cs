/*
 * Base component that holds a thing's kind and the kind it is touching; subclasses override
 * ContactEvent to react.
 */
using NorvelixLibrary.EnumList;
using NorvelixLibrary.EventManager;
using UnityEngine;

public class P_Thing : MonoBehaviour
{
    /// <summary>
    /// Not serialized, so this value is set only while the game runs.
    /// </summary>
    [HideInInspector]
    [System.NonSerialized]
    public ThingKind thingKind;

    [HideInInspector]
    [System.NonSerialized]
    public ThingKind nowContactThingKind;

    public virtual void ContactEvent(ThingKind param)
    {
    }
}
