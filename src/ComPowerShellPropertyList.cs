/*
 * Indexed view over an array-valued property; each element is wrapped as a ComPowerShellProperty
 * that carries the array's property name.
 */
using System.Collections.Generic;
using System.Collections;

namespace ComPowerShellAdapterLib
{
    internal class ComPowerShellPropertyList: IComPowerShellPropertyList
    {
        IList List;
        string PropName;

        public ComPowerShellPropertyList(IList list, string propName)
        {
            List = list;
            PropName = propName;
        }

        #region IComPowerShellPropertyList Members

        public int Count
        {
            get { return List.Count; }
        }

        public IComPowerShellProperty this[int index]
        {
            // Wraps the element anew on each read; a null element makes the typed getters throw.
            get { return new ComPowerShellProperty(List[index], PropName); }
        }

        #endregion
    }
}
