/*
 * Declares stub platform types, an enum, an attribute and an Api class whose members do nothing or
 * return default values, so code such as Resolved, Derived and Mine can compile against them; Fill
 * is the only Api method that does anything, raising Changed.
 */
using System;

namespace Old.Removed
{
    public class Thing { }
}

namespace Platform
{
    public class RemovedType { public static int Count; }
    public class RenamedType { }
    public class MovedType { public static int Count; }
    public class MovedAndRenamed { }
    public class ResignedClass { public static void Run() { } }
    public enum ResignedEnum { A }
    public class SealedBase { }
    public class MadeStatic { public static void Run() { } }
    public enum Color { Red, Green }
    public class Widget { public virtual string Label { get { return ""; } } public static void Ping() { } }
    public class Box<T> { public static void Make() { } }
    /// <summary>
    /// Two constructors let the attribute be applied with no argument or with an int order.
    /// </summary>
    public class TagAttribute : Attribute { public TagAttribute() { } public TagAttribute(int order) { } }
    public class Gauge { public int Level { get; set; } public int Reading { get; set; } }

    public class Api
    {
        public Api() { }
        public Api(string name, int size) { }

        public int Field;
        public string RenamedProperty { get; set; }
        public string Value { get { return ""; } }
        public event EventHandler Changed;
        public string this[int index] { get { return ""; } }

        public void RemovedMethod() { }
        public static void MovedMethod() { }
        public int ReturnChanged() { return 0; }
        public string GetValue() { return ""; }
        public void Instance() { }
        public static void Shared() { }
        public void Params(int first, int second) { }
        public void Reordered(int first, string second) { }
        public void Named(int count) { }
        public virtual void Overridable() { }
        public void Added() { }
        public void Unknown() { }
        /// <summary>
        /// Raises Changed with this as sender and empty args; the null-conditional skips the call
        /// when no handler is subscribed, and value is left untouched.
        /// </summary>
        public void Fill(ref int value) { Changed?.Invoke(this, EventArgs.Empty); }
    }
}
