/*
 * Component holding one public Animator reference, backTarget, set per GameObject.
 */
using UnityEngine;

namespace DralaLin.UI
{
    public class UIBackTargetController : MonoBehaviour
    {
        public Animator backTarget;
    }
}
