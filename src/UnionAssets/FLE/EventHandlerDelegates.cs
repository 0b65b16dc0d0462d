/*
 * Declares two event handler delegate types: one takes a CEvent, the other takes nothing.
 */
namespace UnionAssets.FLE {
    public delegate void DataEventHandlerFunction(CEvent e);
    public delegate void EventHandlerFunction();
}
