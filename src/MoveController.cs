/*
 * Moves the player from the virtual joystick each frame and fires hitscan shots. fire casts a ray
 * along the player's forward axis and damages any HealthManager it hits. It fires at most once per
 * fire_interval, and only while the object tagged ingamegui allows firing. Start stores the
 * camera's field of view so that zoom can toggle back to it.
 */
using UnityEngine;

public class MoveController : MonoBehaviour
{
    public Camera player_camera;
    public GameObject crosshair;
    public float damage = 25;
    public float fire_interval = 0.1f;
    public float range = 100;
    public float move_speed = 5;
    public float zoom_fov = 30;
    private float normal_fov;
    private float next_fire_time;

    void Start()
    {
        normal_fov = player_camera.fieldOfView;
    }

    void Update()
    {
        Vector3 input = VirtualJoystick.input_direction;
        // input.x strafes along right and input.y moves forward, at move_speed units per second.
        transform.position += (transform.right * input.x + transform.forward * input.y) * move_speed * Time.deltaTime;
    }

    public void fire(bool is_firing)
    {
        if (!is_firing || !GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>().can_fire || Time.time < next_fire_time)
        {
            return;
        }
        // For example, an interval of 0.1 allows at most ten shots a second.
        next_fire_time = Time.time + fire_interval;
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, range))
        {
            HealthManager target = hit.collider.gameObject.GetComponent<HealthManager>();
            if (target != null)
            {
                // Weapon upgrades store ist_damage from 1 up; an unset 0 still deals the base damage.
                target.TakeDamage(hit.point, transform.forward, damage * Mathf.Max(1, game_data.Instance.ist_damage));
            }
        }
    }

    public void CrossHairOn()
    {
        crosshair.SetActive(true);
    }

    public void CrossHairOff()
    {
        crosshair.SetActive(false);
    }

    public void zoom()
    {
        // The exact float comparison holds because this line only ever assigns one of these two
        // values.
        player_camera.fieldOfView = player_camera.fieldOfView == zoom_fov ? normal_fov : zoom_fov;
    }
}
