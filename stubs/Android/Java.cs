// Stand-in for Java.Lang, Java.Net and Java.Interop of Xamarin.Android: the plain Java types the app passes around.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        internal Object[] Elements;

        /// <summary>
        /// Does nothing in this stub; Xamarin.Android's Dispose releases the object's Java peer
        /// handle.
        /// </summary>
        public void Dispose()
        {
        }

        public static implicit operator Object(Object[] items) => items == null ? null : new Object { Elements = items };

        public override string ToString() => Elements == null ? base.ToString() : string.Join(" ", (object[])Elements);
    }

    public sealed class String : Object
    {
        private readonly string value;

        public String(string value) => this.value = value;

        public override string ToString() => value;
    }

    public sealed class Boolean : Object
    {
        private readonly bool value;

        public Boolean(bool value) => this.value = value;

        public bool BooleanValue() => value;
    }

    public sealed class Runtime
    {
        public static Runtime GetRuntime() => new Runtime();

        public long MaxMemory() => GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;

        public long TotalMemory() => GC.GetGCMemoryInfo().HeapSizeBytes;

        /// <summary>
        /// Gives the GC's fragmented bytes, unlike Java's freeMemory, which reports unused heap.
        /// </summary>
        public long FreeMemory() => GC.GetGCMemoryInfo().FragmentedBytes;
    }

    public sealed class IllegalArgumentException : Exception
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}

namespace Java.Net
{
    internal static class Namespace
    {
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name) => Name = name;

        public string Name { get; }
    }
}
