/*
 * Holds the bundle version as a fixed string, read statically.
 */
using UnityEngine;

public static class CurrentBundleVersion
{
    public static readonly string version = "1.9.1";
}
