using UnityEngine;

public class ParticleSelfDestruct : MonoBehaviour {
    ParticleSystem ps;

    // Use this for initialization
    public void Start () {
        ps = GetComponent<ParticleSystem>();
    }
	
    // Update is called once per frame
    public void Update () {
        // The object stays alive until every particle has finished. Without a ParticleSystem it is
        // never destroyed.
        if (ps && !ps.IsAlive()) {
            Destroy(gameObject);
        }
    }
}
