/*
 * A singleton component that lazily caches the main camera and the transform of the scene object
 * named "Area_1". It looks each up again whenever the cached reference is null, as after its
 * object is destroyed.
 */
using FluxCore;
using UnityEngine;

public class SceneResourceHolder : SingletonComponent<SceneResourceHolder>
{
    public HudController Hud;
    private Camera _camera;
    private Transform _itemRoot;
    public Transform ItemRoot
    {
        get
        {
            if (_itemRoot == null)
            {
                _itemRoot = GameObject.Find("Area_1").transform;
            }
            return _itemRoot;
        }
    }

    public Camera GetMainCamera()
    {
        if (_camera == null)
        {
            _camera = Camera.main;
        }
        return _camera;
    }
}
