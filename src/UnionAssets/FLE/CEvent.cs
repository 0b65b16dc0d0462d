namespace UnionAssets.FLE {
    /// <summary>
    /// An event as its listeners receive it: its name and the data dispatched with it.
    /// </summary>
    public class CEvent {
        public string name;
        public object data;
    }
}
