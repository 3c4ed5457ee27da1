/*
 * Read-only indexed list of property names for COM callers; it holds the list built by
 * GetPropertyNames without copying it, with indexes from 0 to Count-1.
 */
using System.Collections.Generic;

namespace ComPowerShellAdapterLib
{
    internal class ComPowerShellPropertyNameList: IComPowerShellPropertyNameList
    {
        IList<string> Names;

        public ComPowerShellPropertyNameList(IList<string> names)
        {
            Names = names;
        }

        #region IComPowerShellPropertyNameList Members

        public int Count
        {
            get { return Names.Count; }
        }

        public string this[int index]
        {
            get { return Names[index]; }
        }

        #endregion
    }
}
