/*
 * Menu screen that uses only the base pop-in and pop-out behaviour.
 */
using DG.Tweening;
using UnityEngine;

public class NoRVScreenController : MenuController
{

}
