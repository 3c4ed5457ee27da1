/*
 * Presents an arbitrary .NET value, reached through IComPowerShellProperty.AsObject, with the same
 * property-by-name contract as ComPowerShellObject. It reads public instance properties through
 * reflection instead of PowerShell's property table. Names must match exactly and
 * case-sensitively, and a property whose getter returns null is treated as absent. Every query
 * reflects again and calls the getter again, so one lookup can run a getter more than once.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ComPowerShellAdapterLib
{
    internal class ComPowerShellObjectReflectionAdapter: IComPowerShellObject
    {
        object Obj;

        public ComPowerShellObjectReflectionAdapter(object obj)
        {
            Obj = obj;
        }

        #region IComPowerShellObject members 

        public string Text
        {
            get { return Obj.ToString(); }
        }

        public bool HasProperty(string propertyName)
        {
            foreach (var property in GetProperties())
            {
                // Ordinal, case-sensitive comparison, so "name" does not match "Name"; the first
                // match decides the result.
                if (property.Name.Equals(propertyName))
                    return property.GetValue(Obj, null) != null;
            }
            return false;
        }

        public bool IsArrayProperty(string propertyName)
        {
            var prop = GetPropertyInternal(propertyName);
            // A missing or null property throws here instead of returning false.
            return prop is System.Collections.IList;
        }

        public IComPowerShellProperty GetProperty(string propertyName)
        {
            var prop = GetPropertyInternal(propertyName);
            if (prop is System.Collections.IList) throw new InvalidOperationException(
                string.Format("Property '{0}' is an array. Plain property expected.", propertyName));
            return new ComPowerShellProperty(prop, propertyName);
        }

        public IComPowerShellPropertyList GetArrayProperty(string propertyName)
        {
            var prop = GetPropertyInternal(propertyName);
            if (!(prop is System.Collections.IList)) throw new InvalidOperationException(
                string.Format("Property '{0}' is not an array. Array expected.", propertyName));
            return new ComPowerShellPropertyList((System.Collections.IList)prop, propertyName);
        }

        public IComPowerShellPropertyNameList GetPropertyNames()
        {
            List<string> names = new List<string>();
            foreach (var prop in GetProperties())
            {
                // Each property's getter runs here, so listing names evaluates every property.
                if (prop.GetValue(Obj, null) != null) names.Add(prop.Name);
            }
            return new ComPowerShellPropertyNameList(names);
        }

        #endregion

        #region Non-public members

        /// <summary>
        /// Returns the value of the matching property. A match whose value is null breaks out of
        /// the loop to the same "does not exist" error as an unknown name.
        /// </summary>
        private object GetPropertyInternal(string propertyName)
        {
            foreach (var property in GetProperties())
            {
                if (property.Name.Equals(propertyName))
                {
                    var value = property.GetValue(Obj, null);
                    if (value == null) break;
                    return value;
                }
            }
            throw new InvalidOperationException(
                string.Format("Property '{0}' does not exist.", propertyName));
        }

        private PropertyInfo[] GetProperties()
        {
            // Reflection runs again on every call. Nothing is cached. Indexers are left out, as
            // they cannot be read without an index.
            return Array.FindAll(Obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public),
                property => property.GetIndexParameters().Length == 0);
        }

        #endregion

    }
}
