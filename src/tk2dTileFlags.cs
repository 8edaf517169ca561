using System;
using UnityEngine;

/// <summary>
/// tk2d Tile concrete flags
/// This represents actual supported data type configuration
/// </summary>
[Flags]
public enum tk2dTileFlags {
    None			= 0x00000000, // placeholder value

    /// <summary>
    /// Flags occupy bits 24 to 26 and combine with bitwise OR.
    /// </summary>
    FlipX			= 0x01000000, // horizontal mirror
    FlipY			= 0x02000000, // vertical mirror
    Rot90			= 0x04000000, // rotated by 90 degrees
}
