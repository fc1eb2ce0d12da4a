/*
 * Mutable name/value holder; the parameterless constructor leaves both at their type defaults.
 */
namespace RentaRel.Generator {
    public sealed class Pair<TName, TValue> {

        public Pair() { }

        public Pair(TName name, TValue value) {
            Name = name;
            Value = value;
        }

        public TName Name { get; set; }
        public TValue Value { get; set; }

    }

}
