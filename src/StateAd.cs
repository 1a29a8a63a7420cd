/*
 * Enum of ad states, from NONE through READY and AVAILABLE to SHOWING.
 */
using UnityEngine;

public enum StateAd
{
    NONE,
    READY,
    NOT_VAILABLE,
    AVAILABLE,
    SHOWING
}
