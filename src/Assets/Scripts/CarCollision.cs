using UnityEngine;

public class CarCollision : MonoBehaviour
{
    public MenuController menuController;
    public bool grounded;
    public bool firstTimeGrounded;
    public bool touched;

    private void OnCollisionEnter(Collision collision)
    {
        if (IsGround(collision))
        {
            grounded = true;
            firstTimeGrounded = true;
        }
        else
        {
            touched = true;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (IsGround(collision))
        {
            grounded = false;
            if (menuController != null)
            {
                menuController.jumpedPoint = transform.position;
            }
        }
        else
        {
            touched = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (menuController == null)
        {
            return;
        }

        if (other.gameObject.GetComponent<CheckpointRotator>() != null)
        {
            menuController.MoveCheckpointCollider();
            return;
        }

        EventProperties eventProperties = other.gameObject.GetComponent<EventProperties>();
        if (eventProperties == null)
        {
            return;
        }

        menuController.eventProperties = eventProperties;
        if (eventProperties.eventName == "SpeedCamera")
        {
            SpeedCameraKeeper speedCameraKeeper = other.gameObject.GetComponent<SpeedCameraKeeper>();
            if (speedCameraKeeper != null)
            {
                menuController.requiredSpeed = speedCameraKeeper.requiredSpeed;
            }

            menuController.speedCameraRot = other.transform.rotation;
            menuController.SpeedCamera();
        }
        else
        {
            menuController.ActivateEventTriggerParent();
        }
    }

    private static bool IsGround(Collision collision)
    {
        return collision.gameObject != null && collision.gameObject.tag == "Ground";
    }
}
