namespace RentaRel.Generator
{
    /// <summary>
    /// A value keyed by two keys, e.g. (component, variable, value).
    /// </summary>
    public sealed class Triple<K1, K2, V>
    {
        public Triple(K1 key1, K2 key2, V value)
        {
            Key1 = key1;
            Key2 = key2;
            Value = value;
        }

        public K1 Key1 { get; private set; }
        public K2 Key2 { get; private set; }
        public V Value { get; private set; }
    }
}
