/*
 * Adds no members to ObjectBase and inherits its behaviour unchanged.
 */
using UnityEngine;

public class TerrainBase : ObjectBase
{
}
