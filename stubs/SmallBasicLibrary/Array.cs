// Stand-in for Small Basic's Array: named arrays of values by index; a missing index gives the
// empty value.
using System.Collections.Generic;

namespace Microsoft.SmallBasic.Library
{
    public static class Array
    {
        private static readonly Dictionary<string, Dictionary<string, Primitive>> arrays = new Dictionary<string, Dictionary<string, Primitive>>();

        public static void SetValue(Primitive arrayName, Primitive index, Primitive value)
        {
            if (!arrays.TryGetValue(arrayName.ToString(), out var array)) {
                array = new Dictionary<string, Primitive>();
                arrays[arrayName.ToString()] = array;
            }
            array[index.ToString()] = value;
        }

        public static Primitive GetValue(Primitive arrayName, Primitive index)
        {
            if (arrays.TryGetValue(arrayName.ToString(), out var array) && array.TryGetValue(index.ToString(), out var value)) {
                return value;
            }
            return "";
        }
    }
}
