// Stand-ins for the asset packages the scripts use beside the engine: the Sensor Toolkit's Sensor
// (the scene wires its events to SeeingYou and HuntController), the Starter Assets' first-person
// controller (walking is the player's input), TextMesh Pro's text and the render pipeline's
// camera volume with its colour adjustments.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace Micosmo.SensorToolkit
{
    public class Sensor : MonoBehaviour
    {
    }
}

namespace StarterAssets
{
    public class FirstPersonController : MonoBehaviour
    {
        public void TeleportTo(Vector3 position)
        {
            transform.position = position;
        }
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    public class Volume : Behaviour
    {
        public VolumeProfile profile;
    }

    public class VolumeProfile : Object
    {
        private readonly List<VolumeComponent> components = new();

        public T Add<T>() where T : VolumeComponent, new()
        {
            var component = new T();
            components.Add(component);
            return component;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class VolumeComponent : Object
    {
    }

    public class FloatParameter
    {
        public float value;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class ColorAdjustments : VolumeComponent
    {
        public FloatParameter postExposure = new();
    }
}
