/*
 * On each left mouse press, turns the cursor's screen position into a world point through the main
 * camera and has the attached Character walk there.
 */
using UnityEngine;
using NaughtyAttributes;

[RequireComponent(typeof(Character))]
public class CharacterManualController : MonoBehaviour
{
    [SerializeField, ReadOnly] private Character Character;
    private Camera _camera;
    [SerializeField] private string WalkAnimationName = "Walk";

    [SerializeField] private float Speed = 1f;
    private void Awake()
    {
        Character = GetComponent<Character>();
        _camera = Camera.main;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Input.mousePosition has a z of zero, so the world point lies at the camera's own
            // depth.
            var point = _camera.ScreenToWorldPoint(Input.mousePosition);

            Character.MoveToCustomAnimation(point, WalkAnimationName, Speed, null);
        }
    }
}
