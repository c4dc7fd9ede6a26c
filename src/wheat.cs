/*
 * Puts wheat into a cart and turns the cart into a drivable bull. When a collider tagged "cart"
 * enters, the object snaps onto the cart, hides it, and shows a pour button that becomes the
 * dialog joystick. Each pourWheat call flips pouring on or off, and while pouring in the cart,
 * Update grows the wheatt mesh every frame. Once its z scale reaches 23, pouring stops, the static
 * TimeController.Percentage rises by 50, and the camera and control references move from the dummy
 * bull to the real one.
 */
using UnityEngine;
using UnityEngine.UI;

public class wheat : MonoBehaviour
{
    public GameObject wheatParticle;
    public GameObject wheatt;
    public GameObject btnwheat;
    public GameObject emptyObj;
    public GameObject mainCam;
    public GameObject dummybull;
    public GameObject bull;
    public GameObject carCam;
    public GameObject left, right, up;

    /// <summary>
    /// Set only by pourWheat; the wheat grows only while this and isInTheCart are both true.
    /// </summary>
    private bool isOn;
    private bool isInTheCart;
    // Start is called before the first frame update
    void Start()
    {
        isOn = false;
        isInTheCart = false;
        // Percentage is static, so every wheat instance resets the shared value when it starts.
        TimeController.Percentage = 0f;

    }

    // Update is called once per frame
    void Update()
    {
        // Runs once per fill: clearing isInTheCart below stops this block from adding 50 again on
        // later frames and stops the heap growing.
        if(wheatt.transform.localScale.z >= 23f && isInTheCart ==true )
        {
            isOn = false;
            isInTheCart = false;
            wheatParticle.SetActive(false);
            btnwheat.SetActive(false);
             TimeController.Percentage =TimeController.Percentage + 50f;
             mainCam.GetComponent<GameDialogs>().joyStick1 = emptyObj;
             mainCam.GetComponent<GameDialogs>().car = bull;
             mainCam.GetComponent<TimeController>().Car = bull;
            carCam.GetComponent<RCCCameraOrbit>().target = bull.transform;
            carCam.GetComponent<RCCCarCamera>().height = 4;
            carCam.GetComponent<RCCCarCamera>().playerCar = bull.transform;
            carCam.GetComponent<RCCCarCamera>().playerRigid = bull.GetComponent<Rigidbody>();
             bull.GetComponent<bullAnimation>().enabled = true;
             bull.GetComponent<cartTyreRotate>().enabled = true;

             mainCam.GetComponent<TimeController>().leftCube = left;
             mainCam.GetComponent<TimeController>().rightCube = right;
             mainCam.GetComponent<TimeController>().upCube = up;

             dummybull.SetActive(false);
             bull.SetActive(true);
        }
        if (isOn == true && isInTheCart == true)
        {
            wheatt.GetComponent<MeshRenderer>().enabled = true;
            // Growth is per frame, not per second, so fill time depends on frame rate: at 0.1 z
            // per frame, a rise of 10 in z takes 100 frames.
            wheatt.transform.localScale = new Vector3(wheatt.transform.localScale.x+0.17f, wheatt.transform.localScale.y+0.2f, wheatt.transform.localScale.z+0.1f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "cart")
        {
            print("it's cart....");
            isInTheCart = true;
            btnwheat.SetActive(true);
            mainCam.GetComponent<GameDialogs>().joyStick1 = btnwheat;

            // Picks the child at index 10, so reordering children changes which object is hidden.
            transform.GetChild(10).gameObject.SetActive(false);
            this.transform.GetComponent<Rigidbody>().isKinematic = true;
            // Keeps its own height but takes the cart's x and z; being kinematic, physics won't
            // move it off again.
            this.transform.position = new Vector3(other.transform.position.x, this.transform.position.y, other.transform.position.z);
            this.transform.rotation = other.transform.rotation;
            other.gameObject.SetActive(false);
        }

    }
    public void pourWheat()
    {
        
        if(isOn == true)
        {
            isOn = false;
            wheatParticle.SetActive(false);
            
        }
        else if (isOn == false)
        {
            isOn = true;
            wheatParticle.SetActive(true);
        }
    }
}
