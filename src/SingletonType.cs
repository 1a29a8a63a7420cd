/*
 * Enum with two singleton kinds, Persistent and Single.
 */
using UnityEngine;

public enum SingletonType
{
    Persistent,
    Single
}
