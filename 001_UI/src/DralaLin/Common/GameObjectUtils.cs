using UnityEngine;

namespace DralaLin.Common
{
    public static class GameObjectUtils
    {
        /// <summary>
        /// The first object of that name below parent, active or not; null when there is none.
        /// </summary>
        public static GameObject FindChild(GameObject parent, string name)
        {
            foreach (Transform child in parent.GetComponentsInChildren<Transform>(true))
            {
                if (child.name == name && child.gameObject != parent)
                {
                    return child.gameObject;
                }
            }
            return null;
        }
    }
}
