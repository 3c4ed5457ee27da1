/*
 * Gives COM callers access to a PowerShell result object's properties by name. A property whose
 * value is null counts as absent everywhere: HasProperty returns false, GetPropertyNames leaves it
 * out, and the getters throw. Values that implement IList are served by GetArrayProperty, all
 * others by GetProperty, and asking the wrong one throws, so callers check IsArrayProperty first.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;

namespace ComPowerShellAdapterLib
{
    internal class ComPowerShellObject: IComPowerShellObject
    {
        #region Fields

        PSObject ObjectInstance;

        #endregion

        public ComPowerShellObject(PSObject objectInstance)
        {
            ObjectInstance = objectInstance;
        }

        #region IComPowerShellObject members 

        public string Text
        {
            get { return ObjectInstance.ToString(); }
        }

        public bool HasProperty(string propertyName)
        {
            var property = ObjectInstance.Properties[propertyName];
            // The indexer gives null for an unknown name, so an unknown name and a null value both
            // read as missing.
            return property != null && property.Value != null;
        }

        public bool IsArrayProperty(string propertyName)
        {
            var prop = GetPropertyInternal(propertyName);
            // A missing property throws here rather than returning false. A string value is not an
            // IList, so it is plain; a string[] value is an IList, so it is an array.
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
            // The existing list is wrapped, not copied.
            return new ComPowerShellPropertyList((System.Collections.IList)prop, propertyName);
        }

        public IComPowerShellPropertyNameList GetPropertyNames()
        {
            List<string> names = new List<string>();

            // Keeps the order in which the object lists its properties.
            foreach (var property in ObjectInstance.Properties)
            {
                if (property.Value != null)
                {
                    names.Add(property.Name);
                }
            }
            return new ComPowerShellPropertyNameList(names);
        }

        #endregion

        private void EnsurePropertyExists(string propertyName)
        {
            if (!HasProperty(propertyName)) throw new InvalidOperationException(
                string.Format("Property '{0}' does not exist.", propertyName));
        }

        /// <summary>
        /// Checks presence first, so the value returned here is never null.
        /// </summary>
        private object GetPropertyInternal(string propertyName)
        {
            EnsurePropertyExists(propertyName);
            return ObjectInstance.Properties[propertyName].Value;
        }
    }
}
