/*
 * Base for pickups: each frame turns the canvas so its forward runs from the camera toward it, and
 * spins the optional rotate transform about its own up axis at _rotationSpeed degrees per second.
 * Respawn shows it again.
 */
using UnityEngine;

public class Item : EntityGameObject
{
    [SerializeField]
    private Transform _rotateTransform;
    [SerializeField]
    private Transform _canvasTransform;
    [SerializeField]
    private float _rotationSpeed = 100f;
	
	private GameCamera _camera;

	public void Respawn()
	{
		SetActive(true);
	}
	
	private void Start()
	{
		_camera = Game.Get<GameCamera>();
	}

    private void Update()
	{
		Vector3 direction = (_canvasTransform.position - _camera.position).normalized;
		_canvasTransform.localRotation = Quaternion.LookRotation(direction, Vector3.up);
		
		if (null == _rotateTransform)
		{
			return;
		}

		_rotateTransform.Rotate(Vector3.up * _rotationSpeed * Time.deltaTime, Space.Self);
    }
}
