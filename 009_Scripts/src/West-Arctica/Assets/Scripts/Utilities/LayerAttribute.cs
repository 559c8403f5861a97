/*
 * Field-only marker attribute with no data, for property drawers to detect.
 */
using System;
using UnityEngine;

namespace Utilities
{
    [AttributeUsage(AttributeTargets.Field)]
    public class LayerAttribute : PropertyAttribute
    {
        public LayerAttribute()
        {
        }
    }
}
