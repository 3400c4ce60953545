/*
 * A receiver whose method matches the EventManager's OnEvent callback shape.
 */
using UnityEngine;

namespace NorvelixLibrary
{
    public interface IEventListener
    {
        void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null);
    }
}
