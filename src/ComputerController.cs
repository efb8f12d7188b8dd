using UnityEngine;

public class ComputerController : MonoBehaviour
{
    public PlayerMovement playerMovement;
    public Animator animator;
    public Camera fpcamera;

    [HideInInspector]
    public bool CurrentState; //this can be used to toggle on and off the monitor

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Tab)) //press tab to open and close the computer
        {

            // The animator's Open parameter decides which way the toggle goes, so CurrentState is
            // refreshed from it on every press.
            CurrentState = animator.GetBool("Open");

            if (CurrentState == true)
            {
                CloseMenu();
            }
            else
            {
                OpenMenu();
            }



        }




    }


    public void OpenMenu()
    {

        playerMovement.DisableControls();

        // Enabled here so the open animation runs; CloseMenu never disables it.
        animator.enabled = true;

        animator.SetBool("Open", true);
        Cursor.lockState = CursorLockMode.Confined; //unlock the mouse, keeping it inside the window

        // A fixed 29 degree downward pitch that aims the view at the screen.
        fpcamera.transform.localRotation = Quaternion.Euler(29f, 0f, 0f);

    }


    public void CloseMenu()
    {

        playerMovement.EnableControls();

        animator.SetBool("Open", false);
        Cursor.lockState = CursorLockMode.Locked; //lock the cursor in the center


    }


}
