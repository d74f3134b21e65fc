/*
 * Declares an interface exposing a settable GameObject, and a two-value UI show mode.
 */
using UnityEngine;

public interface IDisplayOjbect
{
    GameObject DisplayObject { get; set; }
}

public enum UIShowMode
{
    active,
    destroy
}
