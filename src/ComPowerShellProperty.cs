/*
 * Wraps one property value with typed getters for COM callers. Each As getter matches the exact
 * boxed runtime type and does no conversion, so an Int64 value fails AsInteger and the string "42"
 * fails AsInteger too. The integer getters also accept the unsigned type of the same width and
 * reinterpret its bits. A failed match throws InvalidOperationException naming the property and
 * its type.
 */
using System;

namespace ComPowerShellAdapterLib
{
    internal class ComPowerShellProperty: IComPowerShellProperty
    {
        object Prop;
        string PropName;

        public ComPowerShellProperty(object prop, string propName)
        {
            Prop = prop;
            PropName = propName;
        }

        #region IComPowerShellProperty members 

        public string TypeName
        {
            get { return Prop.GetType().AssemblyQualifiedName; }
        }

        public string PropertyName
        {
            get { return PropName; }
        }

        public string Text
        {
            get { return Prop.ToString(); }
        }

        public string AsString
        {
            get
            {
                var result = Prop as string;
                EnsureCastIsCorrect(result);
                return result;
            }
        }

        public Guid AsGuid
        {
            get
            {
                // The as operator on Nullable<Guid> yields null for any value that is not a boxed
                // Guid, including null.
                var result = Prop as Nullable<Guid>;
                EnsureCastIsCorrect(result);
                return result.Value;
            }
        }

        public int AsInteger
        {
            get
            {
                var result = Prop as Nullable<int>;
                if (result.HasValue) return result.Value;
                Nullable<uint> uResult = Prop as Nullable<uint>;
                // In an unchecked context a UInt32 of 4294967295 becomes -1.
                if (uResult.HasValue) return (int)uResult.Value;
                RaiseInvalidCast();
                // never reached, placed to quench compiler warning
                return 0;
            }
        }

        public long AsLongInteger
        {
            get
            {
                Nullable<long> result = Prop as Nullable<long>;
                if (result.HasValue) return result.Value;
                Nullable<ulong> uResult = Prop as Nullable<ulong>;
                // A UInt64 above long.MaxValue wraps to a negative number, e.g.
                // 18446744073709551615 gives -1.
                if (uResult.HasValue) return (long)uResult.Value;
                RaiseInvalidCast();
                return 0;
            }
        }

        public bool AsBoolean
        {
            get
            {
                var result = Prop as Nullable<bool>;
                EnsureCastIsCorrect(result);
                return result.Value;
            }
        }

        public IComPowerShellObject AsObject
        {
            // Wraps any value, strings and numbers included, for reflection-based property access.
            get { return new ComPowerShellObjectReflectionAdapter(Prop); }
        }

        #endregion

        /// <summary>
        /// Reference-type results use this overload and Nullable&lt;T&gt; results use the generic
        /// one; the compiler picks between them by the argument's static type.
        /// </summary>
        private void EnsureCastIsCorrect(object result)
        {
            if (result == null) RaiseInvalidCast();
        }

        private void EnsureCastIsCorrect<T>(Nullable<T> result)
            where T: struct
        {
            if (!result.HasValue) RaiseInvalidCast();
        }


        private void RaiseInvalidCast()
        {
            // Checks Prop for null before reading TypeName, which calls GetType on it.
            throw new InvalidOperationException(
                string.Format("Unable to cast property '{0}' with type '{1}' to the desired type.", 
                    PropertyName, Prop == null ? "null" : TypeName));
        }
    }
}
