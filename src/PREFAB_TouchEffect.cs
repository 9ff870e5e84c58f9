/*
 * Activates this object and plays its particle system at a world position, if one is assigned.
 */
using UnityEngine;

public class PREFAB_TouchEffect : MonoBehaviour
{

    [SerializeField] private ParticleSystem ps;

    public void PlayParticle (Vector3 position) {
        if (ps != null) {
            gameObject.SetActive(true);
            transform.position = position;
            ps.Play();

        }
    }
}
