/*
 * Empty singleton; it adds nothing beyond what MonoSingleton provides.
 */
using UnityEngine;

public class PollFishController : MonoSingleton<PollFishController>
{
   
}
