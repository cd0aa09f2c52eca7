/*
 * Chase camera that follows a target at a fixed distance, with damped yaw and height, and always
 * looks at it. The H key cycles three display modes that show or hide the player car's body,
 * interior and front wheel renderers. The static cgDacota3D.playercameraMode works as a one-shot
 * request. A value of 2 switches the target to the auto car and hides its meshes, then sets 3. A
 * value of 0 shows them again and returns to the player car, then sets 1.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerCamera : MonoBehaviour
{
    public int modeDisplay = 0;

    public float distance = 0.65f;

    public int height = 0;

    public float heightDamping = 2f;

    public float rotationDamping = 3f;

    public Renderer fwl_mesh;

    public Renderer fwr_mesh;

    public Renderer carbodymesh;

    public Renderer carinteriormesh;

    //Camara follow effect
    public Transform targetPlayerCar;

    public Transform targetAutoCar;

    public Transform carmesh;

    //Auto 3Dmesh--------------
    public Renderer autoC_fwl_mesh;

    public Renderer autoC_fwr_mesh;

    public Renderer autoC_bwl_mesh;

    public Renderer autoC_bwr_mesh;

    public Renderer autoC_body_mesh;

    public Renderer autoC_plq_mesh;

    private bool bodyKey = false;

    private Transform target;

    //target for camera effect ---
    public void Start()
    {
        // Height offset is forced to 0 here, whatever the inspector holds.
        height = 0;
        //2D visual mode
        modeDisplay = 1;
        // Applied at start so the renderers match mode 1 before the first frame.
        changeModeDisplay();
        target = targetPlayerCar;
    }

    //target for camera effect ---
    public void LateUpdate()
    {
        // GetKeyDown is true only on the frame the key goes down, so one press advances the mode
        // once.
        bodyKey = Input.GetKeyDown("h");
        if (bodyKey)
        {
            modeDisplay = modeDisplay + 1;
            // Wraps the cycle 0, 1, 2, 0.
            if (modeDisplay > 2)
            {
                modeDisplay = 0;
            }
            changeModeDisplay();
        }
        //target for camera effect ---
        if (cgDacota3D.playercameraMode == 2)
        {
            target = targetAutoCar;
            autoC_fwl_mesh.enabled = false;
            autoC_fwr_mesh.enabled = false;
            autoC_bwl_mesh.enabled = false;
            autoC_bwr_mesh.enabled = false;
            autoC_body_mesh.enabled = false;
            autoC_plq_mesh.enabled = false;
            // Moving to 3 keeps this block from repeating on later frames.
            cgDacota3D.playercameraMode = 3;
        }
        if (cgDacota3D.playercameraMode == 0)
        {
            autoC_fwl_mesh.enabled = true;
            autoC_fwr_mesh.enabled = true;
            autoC_bwl_mesh.enabled = true;
            autoC_bwr_mesh.enabled = true;
            autoC_body_mesh.enabled = true;
            autoC_plq_mesh.enabled = true;
            target = targetPlayerCar;
            // Moving to 1 likewise makes this switch back happen once.
            cgDacota3D.playercameraMode = 1;
        }
        var wantedRotationAngle = target.eulerAngles.y;
        var wantedHeight = target.position.y + height;
        var currentRotationAngle = transform.eulerAngles.y;
        var currentHeight = transform.position.y;
        // Damping times deltaTime is the Lerp step, e.g. 3 * 0.02 = 0.06, so each frame covers 6%
        // of the remaining gap; LerpAngle takes the short way across 0/360.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        transform.position = target.position;
        // Places the camera distance units behind the target along the damped yaw only, ignoring
        // the target's pitch and roll.
        transform.position = transform.position - currentRotation * Vector3.forward * distance;
        var newPosition = transform.position;
        newPosition.y = currentHeight;
        transform.position = newPosition;
        // Runs after the final position is set, so the camera faces the target from its new spot.
        transform.LookAt(target);
    }

    public void changeModeDisplay()
    {
        switch (modeDisplay)
        {
            //3D
            case 0:
                carbodymesh.enabled = true;
                carinteriormesh.enabled = false;
                fwl_mesh.enabled = true;
                fwr_mesh.enabled = true;
                carmesh.localPosition = new Vector3(0, -0.8f, 0.2f);
                break;
            //2D
            case 1:
                carbodymesh.enabled = true;
                carinteriormesh.enabled = true;
                carmesh.localPosition = new Vector3(0, -0.95f, 1);
                fwl_mesh.enabled = false;
                fwr_mesh.enabled = false;
                break;
            // Hides all four renderers but leaves carmesh where the previous mode put it.
            case 2:
                carbodymesh.enabled = false;
                carinteriormesh.enabled = false;
                fwl_mesh.enabled = false;
                fwr_mesh.enabled = false;
                break;
        }
    }

    public void Main()
    {
    }
}
