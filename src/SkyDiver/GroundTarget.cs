/*
 * Exposes one Transform, target, for the Inspector or other code to set.
 */
using UnityEngine;

namespace SkyDiver
{
    public class GroundTarget : MonoBehaviour
    {
        /*=====================================================INSTANCE VARIABLES:*/        
        public Transform target;
    }
}
