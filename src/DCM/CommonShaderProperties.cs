/*
 * Names common shader texture properties, with Other for any remaining property.
 */
using System;
using UnityEngine;

namespace DCM
{
    [Serializable]
    public enum CommonShaderProperties
    {
        _MainTex, _BumpMap, _Cube, _DecalTex, _Detail, _ParallaxMap,
        Other
    }
}
