/*
 * Spins the object continuously about one local axis, chosen by axis, at speed degrees per second;
 * visible follows the renderer's visibility callbacks.
 */
using UnityEngine;

public class Plateau : MonoBehaviour
{
    bool visible;

    public enum Axis
    {
        X,
        Y,
        Z
    }
    public Axis axis;
    public float speed = 10;

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the rotation rate does not
    /// depend on frame rate.
    /// </summary>
    void FixedUpdate()
    {
        if(axis == Axis.Z)
        {
            transform.Rotate(Vector3.forward, speed * Time.deltaTime);
        }
        if (axis == Axis.X)
        {
            transform.Rotate(Vector3.right, speed * Time.deltaTime);
        }
        if (axis == Axis.Y)
        {
            transform.Rotate(Vector3.up, speed * Time.deltaTime);
        }
    }

    void OnBecameVisible()
    {
        visible = true;
    }

    void OnBecameInvisible()
    {
        visible = false;
    }
}
