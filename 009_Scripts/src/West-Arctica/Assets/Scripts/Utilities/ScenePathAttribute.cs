/*
 * Field-only marker attribute with no data, placed on the scene string in LoadSceneOnAwake.
 */
namespace Utilities
{
    using System;
    using UnityEngine;

    [AttributeUsage(AttributeTargets.Field)]
    public class ScenePathAttribute : PropertyAttribute
    {
        public ScenePathAttribute()
        {
        }
    }
}
