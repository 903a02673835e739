// Stand-in for the Unity engine: Ray, an origin and a unit direction (Camera.ScreenPointToRay, Physics.Raycast).
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable, JsonObject(MemberSerialization.Fields)]
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get => m_Origin; set => m_Origin = value; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }


        public override string ToString() => $"Origin: {m_Origin}, Dir: {m_Direction}";
    }
}
