/*
 * Marks a field as a path, storing an optional base in RelativeTo.
 */
using UnityEngine;

namespace Utilities
{
    public class PathAttribute : PropertyAttribute
    {
        public string RelativeTo { get; }

        public PathAttribute(string relativeTo = "")
        {
            RelativeTo = relativeTo;
        }
    }
}
