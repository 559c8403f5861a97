/*
 * Path attribute whose base is Application.persistentDataPath plus a trailing slash, read when the
 * attribute is constructed.
 */
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Path relative to Application.persistentDataPath.
    /// </summary>
    public sealed class PathRelativeToApplicationPersistentDataAttribute : PathAttribute
    {
        public PathRelativeToApplicationPersistentDataAttribute() : base(Application.persistentDataPath + "/")
        {
        }
    }
}
