// Stands in for Imphenzia's GradientSkyCamera plug-in (a camera that draws the sky as a vertical colour
// gradient): only the gradient that MainCamera recolours; enabled comes from Behaviour.
using UnityEngine;

namespace Imphenzia
{
    public class GradientSkyCamera : MonoBehaviour
    {
        // Bottom, middle and top of the sky.
        public Gradient gradient = new Gradient
        {
            colorKeys = new[]
            {
                new GradientColorKey(new Color(0.1f, 0.1f, 0.2f), 0f),
                new GradientColorKey(new Color(0.3f, 0.4f, 0.6f), 0.5f),
                new GradientColorKey(new Color(0.6f, 0.8f, 1f), 1f),
            }
        };
    }
}
