// Stand-in for the blob-shadow package (Fast Shadow Projector): its projector and receiver components.
// Plain components: the game only switches them on and off with enabled.
using UnityEngine;

public class ShadowProjector : MonoBehaviour { }

public class ShadowReceiver : MonoBehaviour { }
